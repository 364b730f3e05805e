/*
 * Queues popup requests as PopupData entries in a static list and shows the head entry on one
 * shared, lazily created prefab instance. The OpenPopup overloads fill a PopupData, insert it into
 * the queue and call ViewPopup, which lays out background, text, icon, images and buttons. Update
 * drives the open animation, the delayed opening and the button reveal. Click handlers run
 * callbacks and options, then GoNextPopup removes the head and shows the next entry or hides the
 * window.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISystemPopup : MonoBehaviour {
	/// <summary>
	/// The Yes callback runs from Action when no action string is set; the No callback runs from
	/// OnClickClose.
	/// </summary>
	public delegate void ExcuteAfterClose();
	/// <summary>
	/// Button specs are ROLE:BUTTON pairs joined by commas; ViewPopup reads the ACTION, OK and
	/// CLOSE roles to pick a click handler and passes the other half to GetUIButton.
	/// </summary>
	public const string 	OK 		= "OK:OK";
	public const string 	YES 	= "OK:YES";
	public const string 	DETAIL 	= "ACTION:DETAIL";
	
	public const string 	CLOSE 	= "CLOSE:CLOSE";
	public const string 	CANCEL 	= "CLOSE:CANCEL";
	public const string 	NO 		= "CLOSE:NO";
	
	public UIButton btnClose;
	public UIButton btnCancel;
	public UIButton btnNo;
	public UIButton btnOk;
	public UIButton btnYes;
	public UIButton btnDetail;
	
	public UIButton btnHelp;
	public UIButton btnReplay;
	public UIButton btnBuy;
	public UIButton btnGiveup;
	
	public UIButton btnCloseX;
	public UIButton btnImageLink;
	
	public UILabel lblOk;
	public UILabel lblYes;
	public UILabel lblNo;
	public UILabel lblClose;
	public UILabel lblCancel;
	
	public UILabel lblPopupText;
	
	public UIPanel		windowBody;
	
	public UISprite 	back;
	public UISprite 	back_normal;
	public UISprite 	back_notice;
	public UISprite 	back_image;
	
	public UISprite 	line;
	public UISprite 	icon;
	public PhotoDownLoader image;
	public PhotoDownLoader image_icon;
	
	public GameObject pnlReward;
	public UILabel	  lblRewardText;
	
	public Camera uicamera;

	public List<UIButton> btns = new List<UIButton>();
	
	private ExcuteAfterClose	OnCloseEvent;

	public bool isIconView;
	
	/// <summary>
	/// The open animation has a 0.2 s phase then a 0.1 s phase; the End fields are offsets from the
	/// start time.
	/// </summary>
	private float _timeOpenAnimationTotal0 = 0.2f;
	private float _timeOpenAnimationTotal1 = 0.1f;
	private float _timeOpenAnimationEnd0;
	private float _timeOpenAnimationEnd1;
	private float _timeOpenAnimationStart;
	
	private float _timeReal;
	
	/// <summary>
	/// Open and button delays use scaled Time.time, so they stall while timeScale is 0, unlike the
	/// real-time click lock.
	/// </summary>
	private bool  _isOpenDelaying = false;
	private float _timeDelayOpenPopup;
	private float _timeDelayButton;
	public float  timeBtnLock;
	
	private PopupData tmpPopupData;
	
	public static UISystemPopup instance = null;

	/// <summary>
	/// Set by callers before opening; the next popup that is fully laid out shows the reward panel
	/// with readyRewardText and clears the flag.
	/// </summary>
	public static bool   readyRewardIcon = false;
	public static string readyRewardText = null;
	
	private static UnityEngine.Object popupResourceObj = null;
	private static UnityEngine.Object shopResourceObj = null;
	private static Vector3 popupPos		  = new Vector3 (-1000f , -1000f,  -1000f);
	private static Vector3 shopPos		  = new Vector3 (    0f ,     40f,      0f);
	
	/// <summary>
	/// Entry 0 is the popup on screen or waiting on its open delay; later entries show after it
	/// closes.
	/// </summary>
	private static List<PopupData> popupDatas = new List<PopupData>();
	/// <summary>
	/// True only while OnClickClose runs the current popup's No callback.
	/// </summary>
	private static bool _closing = false;
	
	public static void OpenPopup (string text_p) {
		OpenPopup("TXT" , null , text_p , "M" , "0:0" , OK , null , null , null , null , null , null);
	}
	
	public static void OpenPopup (string text_p , ExcuteAfterClose closeMethod_YES_p) {
		OpenPopup("TXT" , null , text_p , "M" , "0:0" , OK , closeMethod_YES_p , null , null , null , null , null);
	}
	
	public static void OpenPopup (string text_p , ExcuteAfterClose closeMethod_YES_p , ExcuteAfterClose closeMethod_NO_p) {
		OpenPopup("TXT" , null , text_p , "M" , "0:0" , YES + ","+NO , closeMethod_YES_p , closeMethod_NO_p , null , null , null , null);
	}
	
	/// <summary>
	/// delayStr_p is "open:button" seconds: "1.5:0.5" shows the window after 1.5 s and its buttons
	/// 0.5 s later; empty means no delay.
	/// </summary>
	public static void OpenPopup 
		( string type_p
		, string title_p
		, string text_p
		, string size_p
		, string delayStr_p
		, string btnType_p
		, ExcuteAfterClose closeMethod_YES_p
		, ExcuteAfterClose closeMethod_NO_p
		, string action_p 
		, Dictionary<string,string> eventData_p
		, string imageUrl_P 
		, Dictionary<string,string> options_p
		) {
		PopupData popupData = new PopupData ();
		popupData.type = type_p;
		popupData.title = title_p;
		popupData.text = text_p;
		// Null size means M; others are uppercased, so "s" or "500x300" match the checks in
		// ViewPopup.
		if(size_p == null) {
			popupData.size = "M";
		}
		else {
			popupData.size = size_p.ToUpper();
		}
	
		
		if (string.IsNullOrEmpty(delayStr_p)) {
			popupData.openDelaySec = 0f;
			popupData.buttonDelaySec = 0f;
		}
		else {
			string [] delays = delayStr_p.Split(':');
			if(delays.Length == 0) {
				popupData.openDelaySec = 0f;
				popupData.buttonDelaySec = 0f;
			}
			else if(delays.Length == 1) {
				popupData.openDelaySec = Util.GetFloat(delays[0]);
				popupData.buttonDelaySec = 0f;
			}
			else {
				popupData.openDelaySec = Util.GetFloat(delays[0]);
				popupData.buttonDelaySec = Util.GetFloat(delays[1]);
			}
		}
		
		popupData.buttonType = btnType_p;
		popupData.action = action_p;
		popupData.eventData = eventData_p;
		popupData.imageUrl = imageUrl_P;
		
		popupData.options = options_p;
		
		popupData.OnCloseEventYes = closeMethod_YES_p;
		popupData.OnCloseEventNo = closeMethod_NO_p;
		
		// A new popup normally goes first and shows at once, pushing the current one back. During
		// a close callback, entry 0 is the popup being closed, so with [A], A's No callback
		// opening B gives [A,B]; A is then removed and B shown.
		if (_closing && popupDatas.Count > 0)
			popupDatas.Insert(1, popupData);
		else
			popupDatas.Insert(0, popupData);
		
		ViewPopup ();
		Debug.Log("POPUP "+popupData.text);
	}
	
	public static bool IsOpenPopup() {
		if(popupDatas != null && popupDatas.Count > 0) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Builds the shared instance from the prefab on first use and parks it at popupPos; each call
	/// reactivates it, since GoNextPopup deactivates it when the queue empties.
	/// </summary>
	public static void CreateInstance () {
		if (instance == null) {
			if( popupResourceObj == null ) {
				popupResourceObj	= Resources.Load("UISystemPopup" , typeof(UISystemPopup));
			}
			instance = Instantiate(popupResourceObj) as UISystemPopup;
			instance.gameObject.transform.position = popupPos;
		}
		instance.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Lays out popupDatas[0], so the queue must be non-empty. With a pending open delay it only
	/// arms the timer and hides the body; Update calls it again when the delay ends.
	/// </summary>
	private static void ViewPopup () {
		CreateInstance ();

		// 시간이 설정 되었을때 시간이 아직 대기중인지 체크하고 healer시간을 변경한다.
		if(popupDatas[0].openDelaySec > 0f && !popupDatas[0].isOpenDelayComeplete) {
			instance.SetOpenDelaying(popupDatas[0].openDelaySec);
			instance.windowBody.gameObject.SetActive(false);
			return;
		}
		else {
			instance.windowBody.gameObject.SetActive(true);
			
		}


	
		// Blocks clicks for 0.7 s of real time after each layout; every click handler compares
		// against timeBtnLock.
		instance.timeBtnLock = Time.realtimeSinceStartup + 0.7f;

		instance.isIconView = false;
		instance.icon.gameObject.SetActive(false);

		// Four fixed titles select a large icon sprite; any other title leaves the icon hidden.
		if (popupDatas[0].title == "SHOE") { // 밤부싱
			instance.icon.gameObject.SetActive(true);
			instance.isIconView = true;
			instance.icon.spriteName = "img_big_shoes";
			instance.icon.MakePixelPerfect();
		}
		else if (popupDatas[0].title == "GOLD") { // 벌레젤리
			instance.icon.gameObject.SetActive(true);
			instance.isIconView = true;
			instance.icon.spriteName = "img_big_gold";
			instance.icon.MakePixelPerfect();
		}
		else if (popupDatas[0].title == "RUBY") { // 결정
			instance.icon.gameObject.SetActive(true);
			instance.isIconView = true;
			instance.icon.spriteName = "img_big_ruby";
			instance.icon.MakePixelPerfect();
		}
		else if (popupDatas[0].title == "GIFTBOX") {
			instance.icon.gameObject.SetActive(true);
			instance.isIconView = true;
			instance.icon.spriteName = "img_message_02";
			instance.icon.MakePixelPerfect();
		}

		string text = string.Empty;
		string align = "CENTER";
		string offset = "0";
		
		int startIdx	= -1;
		int endIdx		= -1;

		// Text may start with "[ALIGN:align,offset]". For "[ALIGN:LEFT,20]Hello", startIdx becomes
		// 7 and endIdx 14, giving LEFT and 20; "Hello" is shown and the label loses 20 px on each
		// side.
		if (popupDatas[0].text != null && popupDatas[0].text.Length > 7) {
			startIdx = popupDatas[0].text.IndexOf("[ALIGN:");
			endIdx = popupDatas[0].text.IndexOf("]");
			
			if(startIdx > -1) {
				startIdx = startIdx + 7;
				string [] args = popupDatas[0].text.Substring(startIdx , endIdx - startIdx).Split(',');
				if(args.Length > 0) {
					align = args[0];
				}
				if(args.Length > 1) {
					offset = args[1];
				}
				text = popupDatas[0].text.Substring(endIdx + 1);
			}
			else {
				text = popupDatas[0].text;
			}
		}
		else {
			text = popupDatas[0].text;
		}
		
		if(align == "LEFT") {
			instance.lblPopupText.alignment = NGUIText.Alignment.Left;
		}
		else if(align == "RIGHT") {
			instance.lblPopupText.alignment = NGUIText.Alignment.Right;
		}
		else {
			instance.lblPopupText.alignment = NGUIText.Alignment.Center;
		}

		instance.back_normal.gameObject.SetActive(false);
		instance.back_notice.gameObject.SetActive(false);
		instance.back_image.gameObject.SetActive(false);


		// The background choice also fixes the color tag: white on the notice frame, black on the
		// normal one, none for IMG.
		if(Util.GetDictionaryValue(popupDatas[0].options , "FRAME") == "NOTICE") {
			instance.back = instance.back_notice;
			text = "[FFFFFF]" + text;
		}
		else {

			if(popupDatas[0].type == "IMG") {
				instance.back = instance.back_image;
			}
			else {
				instance.back = instance.back_normal;
				text = "[000000]" + text;
			}
		}

		instance.back.gameObject.SetActive(true);

		instance.lblPopupText.text = text;
		
		// Presets S, M, L, or "WIDTHXHEIGHT" such as "500X300"; if splitting or parsing throws, as
		// with no X, it falls back to 600 x 220.
		switch (popupDatas[0].size) {
		case "S":
			popupDatas[0].width = 350;
			popupDatas[0].height = 150;
			break;
		case "M":
			popupDatas[0].width = 600;
			popupDatas[0].height = 220;
			break;
		case "L":
			popupDatas[0].width = 850;

			if(popupDatas[0].type == "IMG") {
				popupDatas[0].height = 470;
			}
			else {
				popupDatas[0].height = 370;
			}
			
			break;
		default:
			try {
				string [] size = popupDatas[0].size.Split('X');
				popupDatas[0].width = Util.GetInt(size[0]);
				popupDatas[0].height = Util.GetInt(size[1]);
			}
			catch {
				popupDatas[0].width = 600;
				popupDatas[0].height = 220;
			}
			break;
		}
		
		// Adds 46 px around the content, and for non-IMG popups 150 px of height for the button
		// row: an M text popup gets 646 x 370.
		instance.back.width = popupDatas[0].width + 46;

		if(popupDatas[0].type == "IMG") {
			instance.back.height = popupDatas[0].height + 46;
		}
		else {
			instance.back.height = popupDatas[0].height + 150;
		}
		
		instance.lblPopupText.width = popupDatas[0].width - Util.GetInt(offset) *2;
		instance.lblPopupText.height = popupDatas[0].height;
		
		if (instance.isIconView) {
			instance.lblPopupText.gameObject.transform.localPosition = new Vector3 (0f , 0f, 0);
			instance.icon.gameObject.transform.localPosition = new Vector3 (0f , instance.back.height / 4, 0);
		} else {
			instance.lblPopupText.gameObject.transform.localPosition = new Vector3 (0f , 51f, 0);
		}

		if(popupDatas[0].type == "IMG") {
			instance.line.gameObject.SetActive(false);
		}
		else {
			instance.line.gameObject.SetActive(true);
			instance.line.width = popupDatas[0].width + 16;
		}
		
		instance.btnOk.gameObject.SetActive(false);
		instance.btnYes.gameObject.SetActive(false);
		instance.btnClose.gameObject.SetActive(false);
		instance.btnCancel.gameObject.SetActive(false);
		instance.btnNo.gameObject.SetActive(false);
		instance.btnDetail.gameObject.SetActive(false);
		instance.btnHelp.gameObject.SetActive(false);

		instance.btnBuy.gameObject.SetActive(false);
		instance.btnGiveup.gameObject.SetActive(false);
		instance.btnReplay.gameObject.SetActive(false);
		instance.btnCloseX.gameObject.SetActive(false);
		instance.btnImageLink.gameObject.SetActive(false);

		Dictionary <string , string> buttonTypeDic = Util.StringToDictionary (popupDatas[0].buttonType);
		if(buttonTypeDic.Keys.Count == 0) buttonTypeDic.Add("OK" , "OK");
		instance.btns.Clear();

		// Buttons are added in fixed ACTION, OK, CLOSE order, whatever order the spec lists them
		// in.
		if(Util.ContainsKey(buttonTypeDic , "ACTION")) {
			instance.btns.Add(instance.GetUIButton(buttonTypeDic["ACTION"] , "ACTION"));
		}

		if(Util.ContainsKey(buttonTypeDic , "OK")) {
			instance.btns.Add(instance.GetUIButton(buttonTypeDic["OK"] , "OK"));
		}

		if(Util.ContainsKey(buttonTypeDic , "CLOSE")) {
			instance.btns.Add(instance.GetUIButton(buttonTypeDic["CLOSE"] , "CLOSE"));
		}
		// Buttons sit 240 px apart around center: two at x -120 and 120, three at -240, 0 and 240.
		// IMG popups skip this, but Update still activates every entry in btns once the button
		// delay is over.
		if(popupDatas[0].type != "IMG") {
			for(int i = 0; i < instance.btns.Count; i++) {
				instance.btns[i].gameObject.SetActive(true);
				instance.btns[i].gameObject.transform.localPosition = new Vector3(-(instance.btns.Count - 1) * 120 + 240 * i , -(instance.back.height / 2) + 67 , 0);
			}
		}

		instance.line.gameObject.transform.localPosition = new Vector3( 0 , -(instance.back.height / 2) + 117 , 0);


		
		// SHOW IMAGE ////////////////////////
		instance.image.gameObject.SetActive(false);
		instance.image_icon.gameObject.SetActive(false);
		// IMG popups always show the main image; with a URL, PRD popups show a small product image
		// above the text and other types show the main image at content size.
		switch(popupDatas[0].type) {
		case "IMG":
			instance.image.gameObject.SetActive(true);
			
			instance.image.init(popupDatas[0].imageUrl);
			instance.image.down(popupDatas[0].imageUrl);
			instance.image.transform.localScale = new Vector3(1f , 1f ,1f);
			break;
		}

		if(!string.IsNullOrEmpty(popupDatas[0].imageUrl)) {
			if(popupDatas[0].type == "PRD") {
				instance.image_icon.gameObject.SetActive(true);
				instance.image_icon.setSizeAuto();
				instance.image_icon.init(popupDatas[0].imageUrl);
				instance.image_icon.down(popupDatas[0].imageUrl);
				instance.image_icon.transform.localScale = new Vector3(1f , 1f ,1f);

				instance.image_icon.gameObject.transform.localScale = Vector3.one;
				instance.lblPopupText.gameObject.transform.localPosition = new Vector3(0f , -20f, 0);
				instance.image_icon.gameObject.transform.localPosition = new Vector3(0f , (popupDatas[0].height  /2) - 30 , 0);
			}
			else {
				instance.image.gameObject.SetActive(true);
				instance.image.init(popupDatas[0].imageUrl);
				instance.image.down(popupDatas[0].imageUrl);
				instance.image.transform.localScale = new Vector3(1f , 1f ,1f);
				
				instance.image.gameObject.transform.localScale = Vector3.one;
				instance.image.setSize(popupDatas[0].width , popupDatas[0].height);
			}

		}

		// 감사합니다 아이콘......
		if (readyRewardIcon) {
			readyRewardIcon = false;
			instance.pnlReward.SetActive(true);
			instance.lblRewardText.text = readyRewardText;
		} else {
			instance.pnlReward.SetActive(false);
		}

		// 버튼 보이는 시간......
		if(popupDatas[0].buttonDelaySec > 0f ) {
			// Buttons stay hidden for buttonDelaySec of scaled time; without a delay, Update shows
			// them on the next frame.
			instance.SetButtonDelaying(popupDatas[0].buttonDelaySec);
		}
		
		instance.StartOpenAnimation();
	}
	
	/// <summary>
	/// Drops the closed head and shows the next entry, or hides the window and empties the queue
	/// when it was the last.
	/// </summary>
	private static void GoNextPopup () {
		if(popupDatas.Count > 1) {
			popupDatas.RemoveAt(0);
			ViewPopup ();
		}
		else {
			instance.gameObject.SetActive(false);
			popupDatas.Clear();
		}
	}
	
	/// <summary>
	/// Shows a P_Popup through ActionManager, with eventId and eventVal passed as a one-entry
	/// dictionary, after an optional once-a-day check.
	/// </summary>
	public static void OpenPopup (P_Popup popup) {
		bool canShow = true;
		
		// Stores the seconds since a fixed origin under "OFF_CODE:<code>" and drops requests
		// within 86400 s of the stored value. It stores even when dropping, so after a show at t,
		// requests at t+20h and t+30h are both dropped.
		if(Util.ContainsKey(popup.options , "OFF_CODE")) {
			System.DateTime origin = new System.DateTime(2014, 5, 1, 0, 0, 0);
			System.DateTime current = System.DateTime.Now;
			System.TimeSpan diff = current - origin;
			double elapsed_sec = diff.TotalSeconds;
			
			string key = "OFF_CODE:" + popup.options["OFF_CODE"];
			double old_sec = 0;
			
			// With no stored value old_sec stays 0, so the interval is large and the popup shows.
			if(PlayerPrefs.HasKey(key)) {
				string oldValue = PlayerPrefs.GetString(key);
				double.TryParse(oldValue, out old_sec);
			}
			
			double interval = elapsed_sec - old_sec;
			
			PlayerPrefs.SetString(key , elapsed_sec.ToString());
			
			if(interval <=  24 * 60 * 60) {
				canShow = false;
			}
		}
		
		if(canShow) {
			if(Util.ContainsKey(popup.options , "ON_SHOW")) {
				switch(popup.options["ON_SHOW"]) {
					case "UNREGIST" :
					break;
				}
			}
			
			Dictionary <string , string> eventData = null;
			
			if(!string.IsNullOrEmpty(popup.eventId)) {
				eventData = new Dictionary<string, string>();
				eventData.Add(popup.eventId , popup.eventVal);
			}
			ActionManager.instance.setAction(popup.actionType , popup.actionData , eventData , popup);
		}
	}
	
	
	/// <summary>
	/// An instance made by CreateInstance already holds the static field, so it passes the instance
	/// == this test and survives scene loads.
	/// </summary>
	void Start () {
		
		// 단 하나의 인스턴스를 허용하고, 장면전환에서도 살아 남게 하자
		if( instance == null || instance == this )
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
			
		}
		else
		{
			// 단일 인스턴스가 있을 경우는 화면상의 자신을 삭제한다
			Destroy(gameObject);
		}
	}

	void OnDestroy() {
		if( instance == this) instance = null;
	}

	/// <summary>
	/// The scale animation runs on real time, so it plays even while timeScale is 0.
	/// </summary>
	void Update () {
		_timeReal = Time.realtimeSinceStartup - _timeOpenAnimationStart;
		if(_timeReal < _timeOpenAnimationEnd0) {
			windowBody.gameObject.transform.localScale = Vector3.one * MathDatas.easeOut(_timeReal,   0.7f , 0.3f , 1 , _timeOpenAnimationTotal0);
		}
		else if(_timeReal < _timeOpenAnimationEnd1) {
			windowBody.gameObject.transform.localScale = Vector3.one * MathDatas.easeIn (_timeReal-_timeOpenAnimationEnd0,   1.1f ,  -.1f  , 1 , _timeOpenAnimationTotal1);
		}
		else {
			windowBody.gameObject.transform.localScale = Vector3.one;
		}

		// Marking the head complete makes the second ViewPopup call do the full layout instead of
		// re-arming the delay.
		if(_isOpenDelaying && Time.time > _timeDelayOpenPopup) {
			_isOpenDelaying = false;
			popupDatas[0].isOpenDelayComeplete = true;
			ViewPopup ();
		}

		// Runs every frame, so buttons stay hidden until the delay passes and are forced active
		// after it.
		if(Time.time < _timeDelayButton) {
			HideButtons();
		}
		else {
			for(int i = 0; i < btns.Count; i++) {
				btns[i].gameObject.SetActive(true);
			}
		}
	}

	public void HideButtons() {
		for(int i = 0; i < btns.Count; i++) {
			btns[i].gameObject.SetActive(false);
		}
	}

	public void SetOpenDelaying(float sec_p) {
		_isOpenDelaying = true;
		_timeDelayOpenPopup = Time.time + sec_p;
	}

	public void SetButtonDelaying(float sec_p) {
		_timeDelayButton = Time.time + sec_p;
		HideButtons();
	}
	
	public void StartOpenAnimation () {
		_timeOpenAnimationStart = Time.realtimeSinceStartup;
		_timeOpenAnimationEnd0 = _timeOpenAnimationTotal0;
		_timeOpenAnimationEnd1 = _timeOpenAnimationEnd0 + _timeOpenAnimationTotal1;
	}
	
	/// <summary>
	/// An action starting with PAYMENT plus more text opens a Replay/Close popup instead of
	/// closing. Its Close runs PurchaseItemGiveUp, removing itself, and then the close path removes
	/// the payment popup too; Replay removes only itself.
	/// </summary>
	public void OnClickClose(GameObject go) {
		if( timeBtnLock < Time.realtimeSinceStartup ) {
			if(popupDatas[0].action != null && popupDatas[0].action.Length > 7 && popupDatas[0].action.Substring(0 , 7) == "PAYMENT") {
				OpenPopup("TXT" , null , TextData.instance.GetText("WORLDMAP") , "M" , null , "OK:REPLAY,CLOSE:CLOSE" , PurchaseItemReplay , PurchaseItemGiveUp , null , null , null , null);
			}
			else {
				_closing = true;
		        if(popupDatas[0].OnCloseEventNo != null){
					popupDatas[0].OnCloseEventNo();
				}
				_closing = false;
				DoCloseAction();
				GoNextPopup ();
			}
		}
	}

	private void PurchaseItemReplay() {

	}

	private void PurchaseItemGiveUp() {
		GoNextPopup ();
	}
	
	/// <summary>
	/// The head is saved first because GoNextPopup removes it before Action runs; IMG popups stay
	/// open on submit.
	/// </summary>
	void OnClickSubmit(GameObject go) {
		if( timeBtnLock < Time.realtimeSinceStartup ) {

			tmpPopupData = popupDatas[0];

			if(tmpPopupData.type != "IMG") {
				DoCloseAction();
				GoNextPopup ();
			}

			Action(tmpPopupData);
		}
	}

    private void OnClickAction(GameObject go){
        if (timeBtnLock < Time.realtimeSinceStartup)
        {
            Action(popupDatas[0]);
        }
    }



	/// <summary>
	/// With no action string it runs the Yes callback, and otherwise skips that callback. The
	/// action is split at the first colon, so the value may contain colons; with no colon, nothing
	/// happens.
	/// </summary>
	private void Action(PopupData popupData_p) {
		if(popupData_p.eventData != null) {
			foreach(string key in popupData_p.eventData.Keys) {

			}
		}

        if (string.IsNullOrEmpty(popupData_p.action))
        {
            if (popupData_p.OnCloseEventYes != null)
            {
                popupData_p.OnCloseEventYes();
            }
            return;
        }

		int idx = popupData_p.action.IndexOf(":");
		if(idx < 0) return;

		string actionKey = popupData_p.action.Substring(0 , idx);
		string actionValue = popupData_p.action.Substring(idx + 1);

		switch(actionKey) {
		case "REVIEW" :
			if(string.IsNullOrEmpty(actionValue)) {
				
			}
			else {
				Application.OpenURL(actionValue);
			}
			break;
		case "HELP" :
			if(string.IsNullOrEmpty(actionValue)) {
				
			}
			else {
				Application.OpenURL(actionValue);
			}
			break;
		case "LINK" :
			// The click count starts at 1: the first click logs count 1 and stores 2, so the next
			// click logs 2.
			int val = 1;
			if(PlayerPrefs.HasKey("LINK_CLICK_CNT")) {
				val = PlayerPrefs.GetInt("LINK_CLICK_CNT");
			}
			
			AdBrixManager.SendLog("crosspromo_count_"+val , false);
			AdBrixManager.SendLogWithParam("crosspromo_count" , val.ToString());
			val ++;
			PlayerPrefs.SetInt("LINK_CLICK_CNT" , val);
			Application.OpenURL(actionValue);
			break;

		case "PAYMENT" : // 결제
			break;
		}
	}

	private void DoCloseAction() {
		if(Util.ContainsKey(popupDatas[0].options , "ON_CLOSE")) {
			switch(popupDatas[0].options["ON_CLOSE"]) {
			case "EXIT" :
				Debug.Log("EXIT");
				ResourceManager.ExitApplication();
				break;
			}
		}
	}

	/// <summary>
	/// Maps a button name to its widget and sets its label from TextData; IMG popups use the link
	/// and X buttons with blank labels, and unknown names fall back to OK.
	/// </summary>
	public UIButton GetUIButton (string type_p , string action_p) {
		UIButton returnUIButton = btnOk;

		switch (type_p) {
		case "OK":
			if(popupDatas[0].type == "IMG") {
				returnUIButton = btnImageLink;
				lblOk.text = string.Empty;
			}
			else {
				returnUIButton = btnOk;
				lblOk.text = TextData.instance.GetText ("BTN_OK");
			}
			break;
		case "YES":
			returnUIButton = btnYes;
			lblYes.text = TextData.instance.GetText ("BTN_YES");
			break;
		case "CLOSE":
			if(popupDatas[0].type == "IMG") {
				returnUIButton = btnCloseX;
				lblClose.text = string.Empty;
			}
			else {
				returnUIButton = btnClose;
				lblClose.text = TextData.instance.GetText ("BTN_CLOSE");
			}
			break;
		case "CANCEL":
			returnUIButton = btnCancel;
			lblCancel.text = TextData.instance.GetText ("BTN_CANCEL");
			break;
		case "NO":
			returnUIButton = btnNo;
			lblNo.text = TextData.instance.GetText ("BTN_NO");
			break;
		case "DETAIL":
			returnUIButton = btnDetail;
			break;
				
		case "HELP":
			returnUIButton = btnHelp;
			break;
		case "PURCHASE":
			returnUIButton = btnBuy;
			break;
		case "GIVEUP":
			returnUIButton = btnGiveup;
			break;
		case "REPLAY":
			returnUIButton = btnReplay;
			break;
		default:
			if(popupDatas[0].type == "IMG") {
				returnUIButton = btnImageLink;
				lblOk.text = string.Empty;
			}
			else {
				returnUIButton = btnOk;
				lblOk.text = TextData.instance.GetText ("BTN_OK");
			}
			break;
		}
		
		// All three handlers are removed first, so a reused button ends with only the handler for
		// this role, or none for an unknown role.
		UIEventListener.Get(returnUIButton.gameObject).onClick -= OnClickClose;
		UIEventListener.Get(returnUIButton.gameObject).onClick -= OnClickSubmit;
		UIEventListener.Get(returnUIButton.gameObject).onClick -= OnClickAction;
		
		switch (action_p) {
		case "OK":
			UIEventListener.Get(returnUIButton.gameObject).onClick += OnClickSubmit;
			break;
		case "CLOSE":
			UIEventListener.Get(returnUIButton.gameObject).onClick += OnClickClose;
			break;

		case "ACTION":
			UIEventListener.Get(returnUIButton.gameObject).onClick += OnClickAction;
			break;
		}
		
		return returnUIButton;
	}

}
