/*
 * Shows one star-threshold reward box in a clear bonus list. Init shows the star count and gold,
 * hooks the background click, then calls Refresh to toggle the received and disabled overlays. A
 * click on an enabled box goes ahead only when its threshold is the next one the clear bonus panel
 * expects.
 */
using UnityEngine;

public class ClearBoxItem : MonoBehaviour {

	public GameObject sprRewardComplete;
	public GameObject sprDisable;
	public UILabel labelRewardGold;
	public UISprite sprNumOfStar;
	public GameObject sprBG;
	
	private int nRewardGold;
	public int nStar;
	private bool bReceivedReward;
	private bool bEnableReward;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void Init(int _nStar,int rewardGold, bool receivedReward, bool enableReward) {
		
		nStar = _nStar;
		nRewardGold = rewardGold;
		
		sprNumOfStar.spriteName = "img_clear_star" + nStar.ToString();
		labelRewardGold.text = nRewardGold.ToString();
		
		UIEventListener.Get (sprBG).onClick = OnReward;
		
		Refresh(receivedReward,enableReward);
	}
	
	public void Refresh(bool receivedReward, bool enableReward) {
		
		bReceivedReward = receivedReward;
		bEnableReward = enableReward;
		
		if(bReceivedReward) {
			sprRewardComplete.SetActive(true);
		} else {
			sprRewardComplete.SetActive(false);
		}
		
		// The cover is shown first and hidden again only for an enabled reward, so a disabled box
		// always ends up covered.
		sprDisable.SetActive(true);
		
		if(enableReward){
			sprDisable.SetActive(false);
		} 
	}
	
	public void OnReward(GameObject go){
		if(bEnableReward) {
			// Integer division gives the box's step. nStar 100 gives 2, which matches only when
			// eventOpenValue is 1; with eventOpenValue 0 the popup gets "50" instead.
			int curIndicatorStar = nStar/50;
			if(SubPanelClearBonus.GetInstace().eventOpenValue +1  != curIndicatorStar) {
				
				UISystemPopup.OpenPopup(TextData.instance.GetText("WORLDMAP",
					((SubPanelClearBonus.GetInstace().eventOpenValue+1) * 50).ToString()));
				
			} else {
				Debug.Log( "request reward");
			}
			
			
		}
		
	}
}
