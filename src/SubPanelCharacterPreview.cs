/*
 * Costume preview popup. Init stores the costume ID and sets the title, using the "get" wording
 * when isReward is true. On show, the scene's CharAnimCamera object draws the character for that
 * costume, and it is released on hide. The OK button copies shareCharacterTexture into a picture
 * and opens the Android share intent with it.
 */
using UnityEngine;

public class SubPanelCharacterPreview : SubPanelBasic {

	public GameObject btnClose;
	public GameObject btnOK;
	public GameObject btnShare;

	public UILabel lblTitle;
	public UILabel lblBtnShare;

	public RenderTexture shareTexture;
	public RenderTexture shareCharacterTexture;
	
	CharAnimCameraManager charAniCamera;

	private static Object resourceData;
	private CharacterAnimation charAni;						// 나의 캐릭터
	private string costumeID;



    private static SubPanelCharacterPreview instance = null;
    public static SubPanelCharacterPreview GetInstace()
    {
		if(instance == null) {
  			if(resourceData==null){
        		resourceData = Resources.Load("panels/SubPanelCharacterView", typeof(SubPanelCharacterPreview));
			}
			
          	instance = Instantiate(resourceData) as SubPanelCharacterPreview;
        }
        return instance;
    }

	/// <summary>
	/// Treats the panel as open when its local x is above -100; returns false if it was never
	/// created.
	/// </summary>
	static public bool IsOpened() {
		if(instance != null) {
			if(instance.gameObject.transform.localPosition.x > -100) return true;
		}
		return false;
	}

	static public void Hide() {
		if(instance == null) return;
		instance.HidePanel();
	}

  
    /// <summary>
    /// Must run before the panel is shown, since DoBeforeShow builds the character from costumeID.
    /// </summary>
    public void Init(string _costumeID, bool isReward = false)
    {
		costumeID = _costumeID;

		if(isReward == true) {
			lblTitle.text =  TextData.instance.GetText("COSTUME_VIEW_TITLE_GET",TextData.instance.GetText("CHAR_NAME_"+_costumeID));	// Your Skin
		}
		else {
			lblTitle.text =  TextData.instance.GetText("COSTUME_VIEW_TITLE",TextData.instance.GetText("CHAR_NAME_"+_costumeID));	// Your Skin
		}
		lblBtnShare.text =  TextData.instance.GetText("BTN_SHARE");
	}

	public override void DoBeforeShow() {

		
		// Assigning with = on every show replaces any earlier handler instead of adding another.
		UIEventListener.Get( btnClose.gameObject ).onClick = OnClose;
		UIEventListener.Get( btnOK.gameObject ).onClick = OnShare;

		// 캐릭터 보여주기
		string _selectedChar = "CHAR" +costumeID.Substring(4,1);
		// If no object named CharAnimCamera exists, nothing is drawn and DoAfterHide has nothing
		// to release.
		GameObject go = GameObject.Find("CharAnimCamera");
		if(go != null) {
			charAniCamera = go.GetComponent<CharAnimCameraManager>();
			charAniCamera.InitChar(_selectedChar, costumeID, -1, currentLayer);
		}


	}
	
	public override void DoAfterHide() {
		if(charAniCamera != null) {
			charAniCamera.ReleaseChar();
		}
	}

	
	void OnClose(GameObject go) {
		HidePanel();		
	}


	void OnShare(GameObject go) {
		// ReadPixels reads from the active RenderTexture. The read size comes from shareTexture,
		// so shareCharacterTexture must be at least that large. The previous one is restored after.
		RenderTexture previousActive = RenderTexture.active;
		RenderTexture.active = shareCharacterTexture;
	    // RGB24 keeps colour only, with no alpha.
	    Texture2D virtualPhoto = new Texture2D(shareTexture.width,shareTexture.height, TextureFormat.RGB24, false);
	    virtualPhoto.ReadPixels(new Rect(0, 0, shareTexture.width, shareTexture.height), 0,0);
	    virtualPhoto.Apply();
	    AndroidSocialGate.StartShareIntent("", TextData.instance.GetText("TEXT_SHARE_CHAR"), virtualPhoto, "");
		RenderTexture.active = previousActive;
		// A new Texture2D is made for every share and destroyed once the intent has been started.
		Destroy(virtualPhoto);

		// The event name carries the costume ID, so shares are counted per costume.
		AdBrixManager.SendLog("share_"+costumeID,false);
	}


}
