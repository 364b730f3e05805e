using UnityEngine;

public class ShopItemScript : MonoBehaviour {

	public UILabel lblAmount;
	public UILabel lblPrice;

	string productId;

	public void init(string productId_p, string amountText_p, string price_p, string priceText_p)
	{
		productId = productId_p;
		lblAmount.text = amountText_p;
		lblPrice.text = priceText_p;
	}

	// "FREE" is the ad-reward slot; every other id is a store product.
	void OnClick()
	{
		if(productId == "FREE") StandaloneManager.instance.StartAdReward(StandaloneManager.AD_REWARD.GOLD);
		else StandaloneManager.instance.IAP(productId);
	}
}
