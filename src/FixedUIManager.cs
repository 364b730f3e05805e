using UnityEngine;

/// <summary>
/// Stage-select HUD: the gold count and the free-gold ad button.
/// </summary>
public class FixedUIManager : MonoBehaviour
{
	public UILabel		labelGold;
	public GameObject	btnFreeGold;

	void Start()
	{
		UIEventListener.Get(btnFreeGold).onClick = OnFreeGold;
	}

	public void Refresh()
	{
		labelGold.text = GAME_DATA.gold.ToString();
	}

	public void AdRewardAnimation()
	{
		Refresh();
		UISystemNotify.OpenNotify("+" + StandaloneManager.AD_REWARD_GOLD);
	}

	void OnFreeGold(GameObject go)
	{
		StandaloneManager.instance.StartAdReward(StandaloneManager.AD_REWARD.GOLD);
	}
}
