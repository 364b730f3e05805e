/*
 * Fills one row of a scrolled friend list from a GameUser: nickname, head stage, profile photo and
 * character icon. OnSetItemData binds the row and passes the image URL to the photo downloader.
 * OnStopedList, called when the list stops moving, then calls doDownLoad on it.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoastListItem : BaseContentItem {
	
	public UILabel 			LabelNickName;
	public UILabel			LabelStage;
	public PhotoDownLoader	myPd;
	public GameObject 		btnBoast;
	
	string kakaoNickname;
	int headStage;
	string imgUrl;
	public UISprite charSprite;
	
	GameUser gu;
	
    public override void OnSetItemData(int index, object obj)
    {
		base.OnSetItemData(index, obj);
        // The bound object must be a GameUser; any other type throws InvalidCastException at this
        // cast.
        gu = (GameUser)obj;

		LabelNickName.text = gu.nickname;

		LabelStage.text = gu.headStg.ToString();
		
		btnBoast.GetComponent<UISprite>().spriteName = "btn_boast";
		gameObject.transform.GetComponent<UISprite> ().spriteName = "listbar_01";
		
		myPd.init( gu.image_url );
		myPd.down(gu.image_url);
		myPd.transform.localScale = new Vector3 (1f, 1f, 1f);
		myPd.setSize(74,74);

		charSprite.spriteName = Util.getCharSpriteIcon(gu);
    }
	
    public override void OnStopedList()
    {
		base.OnStopedList();
		myPd.doDownLoad();
	}
	
	void Start()
	{
		// The handler is set with '=' rather than '+=', so it replaces any earlier click handler
		// on the button instead of adding a second one.
		UIEventListener.Get(btnBoast).onClick = OnBoast;
	}
	
	public void ReleaseKeyEvent()
	{
    }	
	
	public void OnBoast( GameObject go )
	{	
		var userInfoData = new Dictionary<string, string>();
        userInfoData.Add("TYPE", SubPanelBoast.GetInstace().boastType);
    }		
}
