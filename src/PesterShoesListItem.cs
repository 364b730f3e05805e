/*
 * Shows one friend cell for requesting shoes. setData stores the GameUser, prepares the photo and
 * binds the request button. refreshButton then picks the disabled button, the countdown button or
 * the request button. The choice depends on the user's block flags and
 * GAME_DATA.getRequestShoeTick. Update keeps calling refreshButton while a countdown runs, and the
 * owning group calls showPhoto once the list stops.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PesterShoesListItem : MonoBehaviour {
	
	public UILabel 			labelNickname;
	
	public GameObject 		btnRequest;
	public GameObject		btnRequestDis;
	public GameObject		btnTime;
	
	public UISprite			background;
	
	public PhotoDownLoader myPd;
	
	int 				remainRKtime = 0;
	GameUser			gu;
	
    public bool isActive {
        get {
            // Reads and writes the cell's own active flag, which the owning group uses to hide
            // cells that have no user.
            return this.gameObject.activeSelf;
        }
        set {
            this.gameObject.SetActive(value);
        }
    }
	
	public void setData(GameUser userData)
	{
		gu = userData;
		myPd.init(gu.image_url);
		labelNickname.text = gu.nickname;
		UIEventListener.Get( btnRequest ).onClick = OnRequestShoes;
		
		refreshButton();		
	}
	
	/// <summary>
	/// The buttons are rebuilt every frame while a request tick is positive or the timer still shows,
	/// which keeps the countdown label current and brings the request button back at zero.
	/// </summary>
	void Update()
	{
		if( gu != null )
		{
			var tick = GAME_DATA.getRequestShoeTick(gu.userID);
			if( tick > 0 || btnTime.activeSelf )
			{
				refreshButton();
			}
		}
	}
	
	public void refreshButton()
	{
		// The request button starts hidden and only returns when the user is not blocked and the
		// tick is zero or below.
		btnRequest.SetActive(false);		
		
		if(gu.isBlockMessage || gu.isKakaoBlock)
		{
			background.spriteName = "img_box_user2";
			btnRequestDis.SetActive(true);
			btnTime.SetActive(false);
		} else {
			btnRequestDis.SetActive(false);
			background.spriteName = "img_box_user";
			// A positive tick is the remaining wait and is formatted by Util.getHourMinSec for the
			// countdown label.
			remainRKtime = GAME_DATA.getRequestShoeTick(gu.userID);
			if(remainRKtime > 0)
			{
				btnTime.SetActive(true);
				btnTime.transform.FindChild("Label").GetComponent<UILabel>().text = Util.getHourMinSec(remainRKtime);
			} else {
				btnRequest.SetActive(true);
				btnTime.SetActive(false);
			}
		}
	}
	
	void OnRequestShoes(GameObject go)
	{
		
	} 
	
	/// <summary>
	/// Refreshes the countdown once per second by starting a new coroutine for each step instead of
	/// looping. It hands off to refreshButton when the tick reaches zero.
	/// </summary>
	IEnumerator tiktok()
	{
		remainRKtime = GAME_DATA.getRequestShoeTick(gu.userID);		
		
		btnTime.transform.FindChild("Label").GetComponent<UILabel>().text = Util.getHourMinSec(remainRKtime);
		if(remainRKtime > 0)
		{
			yield return new WaitForSeconds(1);
			StartCoroutine(tiktok());
		} else {
			refreshButton();
		}
		
	}
	public float GetLocalY()
	{
		// This returns the world-space y from transform.position.
		return transform.position.y;
	}
	
	public void showPhoto()
	{
		myPd.down(gu.image_url);
		myPd.setSize(70,70);
		myPd.setDepth(3);
	}
	
}
