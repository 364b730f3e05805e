/*
 * Popup for a gated stage. While the stage is locked it offers rubies or friend keys to open it;
 * once open it shows the keys received and offers a gold gift and, at an area's end, a jump to the
 * next world. GetInstace loads the prefab once and instantiates a single shared panel.
 * ShowPanel(int) stores the stage, shows the panel and calls RefreshLockedStagePanel, which lays
 * out slots and buttons from GAME_DATA.stageInfo. DoBeforeShow wires the button handlers and
 * starts the auto-unlock countdown. keySenderID is filled by the refresh and read by
 * OnRewardToFriends, so the refresh must run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SubPanelLockedStage : SubPanelBasic
{
	public int stageNumForUnlock;
	public GameObject btnRequestKeyToFriend;
	public GameObject btnOpenRuby;
	public GameObject btnSendGoldToFriend;
	public GameObject btnNextWorld;
	public GameObject locked_text;
	public GameObject unlocked_text;

	public UISprite sprTitle;
	
	public GameObject[] LockSlot;
	public GameObject[] UnlockSlot;
	public GameObject[] miniView;
	
	public GameObject autoUnlockTimer;
	public UILabel labelLockedStage;
	
	public static SubPanelLockedStage instance = null;
	
	private static Object resourceData;
	/// <summary>
	/// The prefab is loaded from Resources only on first use and cached; later calls return the
	/// existing instance.
	/// </summary>
	public static SubPanelLockedStage GetInstace ()
	{
		if (instance == null) {
			if (resourceData == null) {
				resourceData = Resources.Load ("panels/SubPanelLockedStage", typeof(SubPanelLockedStage));
			}
			instance = (Instantiate (resourceData) as SubPanelLockedStage);
		}

		return instance;
	}
	
	public static void Hide ()
	{
		if (instance == null) {
			return;
		}
		instance.HidePanel ();
	}

	int unlockLeftSec = 0;
	List<string> keySenderID;
	
	
	public void	Init() {
		closeAllSubPopup();
	}
	
	public void	ShowPanel( int _lockedStage )
	{
		// Set first because RefreshLockedStagePanel reads it to choose the preview image and the
		// next-world button.
		stageNumForUnlock = _lockedStage;
		ShowPanel ();
		labelLockedStage.text = stageNumForUnlock.ToString();
		RefreshLockedStagePanel();
	}
	
	bool bPanelOpened = false;
	public override void DoBeforeShow ()
	{
		// Stage numbers above the slot count get the not-ready popup on both unlock buttons; with
		// 30 slots, stage 31 and up. The gold button then keeps whatever handler it already had.
		if( stageNumForUnlock > StageSelectSceneManager.instance.stageSlotManager.GetMaxStageNum() ) {
			UIEventListener.Get( btnOpenRuby ).onClick = this.showNetYetReadyPopup;
			UIEventListener.Get( btnRequestKeyToFriend ).onClick = this.showNetYetReadyPopup;			
		}
		else {
			UIEventListener.Get( btnOpenRuby ).onClick = this.openRubyPopup;
			UIEventListener.Get( btnRequestKeyToFriend).onClick = this.openFriendsPopup;
			UIEventListener.Get( btnSendGoldToFriend ).onClick = this.OnRewardToFriends;
		}
		UIEventListener.Get( btnNextWorld ).onClick = this.OnNextWorld;

		autoUnlockTimer.SetActive( false );
		if( Util.ContainsKey( GAME_DATA.stageInfo, "UNLOCK_LEFTSEC") ) {
			autoUnlockTimer.SetActive( true );
			// The value is parsed as whole seconds, and a non-numeric value throws here;
			// UnlockTimer counts it down on the timer label.
			unlockLeftSec = int.Parse( GAME_DATA.stageInfo["UNLOCK_LEFTSEC"] );
			StartCoroutine( UnlockTimer( unlockLeftSec ) );
		}
		
		bPanelOpened = true;
	}
	
	public override void DoAfterHide ()
	{
		bPanelOpened = false;
	}

	public void RefreshLockedStagePanel() {	
		Debug.LogError("Refresh SubPanelLockedStage Panel");
		string stage_status = string.Empty;
		// Starts as a one-element array holding null; later checks use that null first entry to
		// tell that no KEYS entry was found.
		string[] friendKeyList = new string[1];

		for (int i = 0; i < miniView.Length; ++i)
			miniView[i].SetActive(false);
		// Chooses one of three preview images by stage range: up to 60, 61 to 120, and above 120.
		// Stage 75 shows miniView[1].
		if (stageNumForUnlock <= 60)
			miniView[0].SetActive(true);
		else if (stageNumForUnlock <= 120)
			miniView[1].SetActive(true);
		else
			miniView[2].SetActive(true);

		// Without LOCKED, stage_status stays empty and the opened branch below is taken.
		if( Util.ContainsKey( GAME_DATA.stageInfo, "LOCKED" ) ) {
			GAME_DATA.stageInfo.TryGetValue("LOCKED", out stage_status);
		}
		if( Util.ContainsKey( GAME_DATA.stageInfo, "KEYS" ) ) {
			friendKeyList = GAME_DATA.stageInfo["KEYS"].Split(',');
		}
		
		// Slots are reused across refreshes, so the ruby and clock icons, the profile and the name
		// are reset here. Only the RUBY and TIME branches change them again.
		for( int i = 0 ; i < 3; ++i )
		{
			UnlockSlot[i].transform.FindChild("ruby").gameObject.SetActive( false );
			UnlockSlot[i].transform.FindChild("clock").gameObject.SetActive( false );
			UnlockSlot[i].transform.FindChild("profile_bg").gameObject.SetActive( true );
			UnlockSlot[i].transform.FindChild("Label").gameObject.SetActive( true );
		}
		
		locked_text.SetActive(false);
		unlocked_text.SetActive(false);
		if( stage_status == "Y" ) {
			sprTitle.spriteName = "text_title_lockgate";
			locked_text.SetActive(true);
			
			btnOpenRuby.SetActive(true);
			btnRequestKeyToFriend.SetActive(true);
			
			btnSendGoldToFriend.SetActive(false);
			btnNextWorld.SetActive(false);
			
			// The dictionary indexers throw KeyNotFoundException if STAGE:UNLOCK or its RUBY price
			// is missing.
			Dictionary<string, int> price = GAME_DATA.priceIntDic["STAGE:UNLOCK"];
			int rubyCnt = price["RUBY"];
			
			
			btnOpenRuby.transform.FindChild("Label").GetComponent<UILabel>().text = rubyCnt.ToString();
			
			if( friendKeyList == null || friendKeyList[0] == null )
			{
				// 友達見つからない時、友達からkeyを貰う表示。
				for( int i = 0 ; i < 3; ++i )
				{
					LockSlot[i].SetActive (true);
					UnlockSlot[i].SetActive (false);
				}
			}
			else {
				// Opens one slot per key entry, up to three; with two entries slots 0 and 1 open
				// and slot 2 stays locked. An empty KEYS value splits into one empty entry and
				// still opens slot 0.
				for( int i = 0; i < 3; ++i )
				{
					if( friendKeyList.Length >= i + 1 )
					{
						LockSlot[i].SetActive( false );
						UnlockSlot[i].SetActive( true );
					}
					else {
						LockSlot[i].SetActive (true);
						UnlockSlot[i].SetActive (false);
					}
				}
			}
			
		}
		else {
			sprTitle.spriteName = "text_title_opengate";
			sprTitle.MakePixelPerfect();
			unlocked_text.SetActive(true);
			
			btnRequestKeyToFriend.SetActive(false);
			btnOpenRuby.SetActive(false);
			btnSendGoldToFriend.SetActive(true);
			btnNextWorld.SetActive(false);
			
			// Shown only when this is the first stage after the current area's last stage and
			// another area follows, since MAX_AREA - 1 is the last area index.
			if( stageNumForUnlock == StageSelectSceneManager.instance.GetLastStageNumInThisArea() + 1 && 
			    GAME_DATA.nCurrentAreaInWorldMap < GAME_DATA.MAX_AREA - 1 ) {
				btnNextWorld.SetActive(true);
			}
			
			
			//after clear stage
			keySenderID = new List<string> ();
			btnSendGoldToFriend.SetActive(true);
			// When a gift was already sent for this stage, the gift button and its prompt stay
			// hidden.
			if( Util.ContainsKey( GAME_DATA.stageInfo, "SENTGIFT" ) && GAME_DATA.stageInfo["SENTGIFT"] == "Y" ) {
				btnSendGoldToFriend.SetActive(false);
				unlocked_text.transform.FindChild("Label2").transform.gameObject.SetActive(false);
			}
			
			
			int rubyNum = 0;
			int clockNum = 0;
			// Without "KEYS" there is no key to show; only the entries there are, up to three, are shown.
			for( int i = 0 ; i < 3 && i < friendKeyList.Length && friendKeyList[0] != null; ++i )
			{
				// Entries starting with RUBY or TIME show the ruby or clock icon in place of a
				// friend profile and are counted; all other entries are kept as sender IDs.
				if( friendKeyList[i].StartsWith("RUBY") )
				{
					LockSlot[i].SetActive( false );
					UnlockSlot[i].SetActive( true );
					UnlockSlot[i].transform.FindChild("profile_bg").gameObject.SetActive( false );
					UnlockSlot[i].transform.FindChild("Label").gameObject.SetActive( false );
					UnlockSlot[i].transform.FindChild("ruby").gameObject.SetActive( true );
					rubyNum++;
				}
				else if( friendKeyList[i].StartsWith("TIME") )
				{
					LockSlot[i].SetActive( false );
					UnlockSlot[i].SetActive( true );
					UnlockSlot[i].transform.FindChild("profile_bg").gameObject.SetActive( false );
					UnlockSlot[i].transform.FindChild("Label").gameObject.SetActive( false );
					UnlockSlot[i].transform.FindChild("clock").gameObject.SetActive( true );
					clockNum++;
				}
				else {
					LockSlot[i].SetActive( false );
					UnlockSlot[i].SetActive( true );
					
					string profileStr = friendKeyList[i];
					// Every friend slot shows the fixed name Noname; the raw entry goes to
					// keySenderID for the gift message.
					string name = "Noname";
					UnlockSlot[i].transform.FindChild("Label").GetComponent<UILabel>().text = name;
					keySenderID.Add( profileStr );
				}
			}
			
			// When all three slots hold ruby keys, or all three hold clock keys, there is no
			// friend to reward, so the gift option is hidden.
			if( rubyNum == 3 || clockNum == 3 )  {
				btnSendGoldToFriend.SetActive( false );
				unlocked_text.transform.Find("Label2").gameObject.SetActive( false );
			}
		}
		
	}

	public void openFriendsPopup( GameObject go ) {		
		Debug.Log(" openFriendsPopup ");
		
		closeAllSubPopup();
		HidePanel();
		
		SubPanelRequestKey.GetInstace().Init ();
		SubPanelRequestKey.GetInstace().ShowPanel ();
	}

	public void openRubyPopup( GameObject go ) {
		closeAllSubPopup();
		
		Dictionary<string, int> price = GAME_DATA.priceIntDic["STAGE:UNLOCK"];
		
		int rubyCnt = price["RUBY"];
		
		string message = TextData.instance.GetText("WORLDMAP");
		// Every capital N in the localized text is replaced by the price, so "N rubies" with price
		// 5 becomes "5 rubies".
		message = message.Replace("N", rubyCnt.ToString());
		UISystemPopup.OpenPopup( message, this.requestStageOpenUsingRuby, null );
	}

	public void openStageUnlockedPopup() {
		closeAllSubPopup();
	}

	public void closeAllSubPopup() {

	}

	public void requestStageOpenUsingRuby() {
	}

	public void setStageUnlock() {
		Debug.Log(" stage unlock, stageNumForUnlock=" + stageNumForUnlock);
		closeAllSubPopup();
		StageSelectSceneManager.instance.subPanelManager.hideAllPanels();
		
		// Closes every sub panel first, then opens the ready panel for the unlocked stage.
		StageSelectSceneManager.instance.subPanelManager.panelStageReady.ShowReadyPanel(stageNumForUnlock, 0, false);
	}

	public void showNetYetReadyPopup( GameObject go )
	{
		UISystemPopup.OpenPopup("Please wait a moment. Are currently in progress. Please enjoy the next stage.", this.requestStageOpenUsingRuby, null );
	}

	public void OnRewardToFriends( GameObject gop )
	{
		// Hides the button and prompt at once, so the gift is offered only once per display.
		btnSendGoldToFriend.SetActive( false );
		unlocked_text.transform.FindChild("Label2").transform.gameObject.SetActive(false);
		
		Dictionary<string, string> sendTarget = new Dictionary<string, string>();
		sendTarget.Add( "STAGE", stageNumForUnlock.ToString() );

		string message = string.Empty;
		string nameBox = string.Empty;
		nameBox = message = TextData.instance.GetText("WORLDMAP");

		// keySenderID holds only the friend entries from the last refresh. One sender gets the
		// single-name text; more get the name plus the count of others, so three senders pass 2.
		if (keySenderID.Count == 1)
			message = TextData.instance.GetText("WORLDMAP", new object[]{nameBox});
		else if (keySenderID.Count > 1)
			message = TextData.instance.GetText("WORLDMAP", new object[]{nameBox, (keySenderID.Count-1).ToString()});
	}
	
	public void OnNextWorld( GameObject go )
	{
		HidePanel();

		SubPanelWorldMap.GetInstace ().Init ();
		SubPanelWorldMap.GetInstace ().ShowPanel ();
	}

	public void refreshFriendsList() {
		
	}
	
	IEnumerator UnlockTimer( int _unlockLeftSec )
	{
		bool bLoop = true;
		// realtimeSinceStartup ignores timeScale, so the countdown keeps real time even while the
		// game is paused.
		float time1 = Time.realtimeSinceStartup;
		while( bLoop ) {
			float time2 = Time.realtimeSinceStartup;
			int leftTime = _unlockLeftSec - (int)(time2-time1);
			
			// TimeSpan splits the seconds into days, hours and minutes; days are added back as
			// hours, so 90000 s shows 25:00:00.
			System.TimeSpan ts = new System.TimeSpan( 0, 0, leftTime );
			int h = ts.Hours;
			int m = ts.Minutes;
			int s = ts.Seconds;
			h += ts.Days*24;
			
			if( autoUnlockTimer.activeInHierarchy ) {				
				autoUnlockTimer.GetComponentInChildren<UILabel>().text =  TextData.instance.GetText("WORLDMAP", h.ToString(), string.Format("{0:D2}",m), string.Format("{0:D2}",s));
			}
			
			// At zero or below the loop ends without another wait; until then the label updates
			// once per second.
			if( leftTime <= 0 ) {
				bLoop = false;
				if( bPanelOpened ) {
				}
			}
			else {
				yield return new WaitForSeconds(1f);
			}
		}
		
	}
}
