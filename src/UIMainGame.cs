/*
 * Drives the in-game HUD. Each frame, Update computes elapsed play time and blinks the touch
 * guide. It also animates the star counter's pop, moves the progress bar icons, toggles the
 * recording marker and polls Escape. Hearts, boost icons and star counts are redrawn only when
 * SetLife, RefreshAll or RefreshStarNum are called. Two pause modes share the screen button: Pause
 * opens a popup behind several player-state guards, while SimplePause freezes Time.timeScale and
 * is lifted by a screen press after a short real-time delay. A pool of star effects flies from a
 * screen point to the star counter.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class UIMainGame : MonoBehaviour {

	public static UIMainGame instance;

	public Camera uicamera;
	public GameObject uiRoot_LT;
	public GameObject uiRoot_LM;
	public GameObject uiRoot_LB;
	public GameObject uiRoot_CT;
	public GameObject uiRoot_CM;
	public GameObject uiRoot_CB;
	public GameObject uiRoot_RT;
	public GameObject uiRoot_RM;
	public GameObject uiRoot_RB;

	public GameObject removablePanelInTutorial;

	public GameObject pnlTime;
	public UILabel lblTime;
	public UILabel lblGotStarNum;
	public UILabel lblGotStarNum_bonus;
	public UILabel lblStage;
	public UISprite pnlTouchToRun;
	public UIButton btnScreen;
	public UIButton btnBack;
	public UIStarEffect gotStarEffectBase;
	public GameObject getStarEndObject;

	public List<UISprite> pnlLifes;
	public UISprite[] pnlBoostIcons;
	public UISprite sprRec;

	public UIPopupPause popupPause;
	public UIPopupContinue popupContinue;
	public UITalkBubble talkBubble;


	public UISprite pnlScoreGrade;




	/// <summary>
	/// While true, screen presses and the back button are ignored; Pause sets it when it opens the
	/// popup.
	/// </summary>
	private bool _isBtnLock = false;
	private int elapsedSec;
	private int elapsedMin;
	private int elapsedHour;
	private List<UIStarEffect> _gotStars = new List<UIStarEffect>();
	private int _starEffectIndex;
	private Vector3 _starEffectPos;
	/// <summary>
	/// Real-time second at which running began. Start sets it to -1, and the clock label is written
	/// only while it is above 0.
	/// </summary>
	public float timeStartRun;
	/// <summary>
	/// Maxima keep their last positive value, because SetLife and SetEnergy ignore a max of 0 or
	/// less.
	/// </summary>
	private int leftLife = 0, maxLife = 0;
	private float leftEnergy = 0, maxEnergy = 0;

	/// <summary>
	/// Resting scale of the star counter target, captured in Start so the pop animation in Update
	/// can return to it exactly.
	/// </summary>
	private Vector3 getStarEndInitScale;

	/// <summary>
	/// Pop animation phase: 0 idle, 1 growing, 2 shrinking, and 3 or more snaps back to the resting
	/// scale and returns to 0.
	/// </summary>
	private int starHomeEffectStep;


	private int _stageNum = 0;

	private bool _isSimplePause;
	private bool _isSimplePauseUseTouch;
	private bool _isSimplePauseIconType;
	/// <summary>
	/// Real-time moments: the first is before which a screen press cannot resume a simple pause,
	/// the second is the next guide-icon change. Real time is used because game time is frozen
	/// during a simple pause.
	/// </summary>
	private float _timeFixedSimpleResumable;
	private float _timeFixedSimplePauseChangeGuideIcon;
	private float _timeTouchToRunFlip;
	/// <summary>
	/// realtimeSinceStartup cached each Update. SimplePause and OnPressScreen compare against it
	/// rather than Time.time, which stops advancing at timeScale 0.
	/// </summary>
	private float _fixedTime;
	private float _timeEnergyAlertDelay;

	public UIPlayDistance distance;

	private GameObject rootObject;


	void Start ()
	{
		instance = this;

		timeStartRun = -1f;
		timeTotal_int = new Xint(0);


		rootObject = Util.GetRootObject (gameObject);
		// Places the root of this UI hierarchy at the world origin.
		if(rootObject != null){
			rootObject.transform.position = Vector3.zero;
		}
		
		// Recorded so OnApplicationPause can ignore backgrounding during the first 10 seconds.
		_timeGameStartRealTime = Time.realtimeSinceStartup;

		getStarEndInitScale = getStarEndObject.transform.localScale;
		starHomeEffectStep = 0;


		_isBtnLock = false;


		// Screen presses serve both touch-to-run and simple-pause resume; see OnPressScreen.
		UIEventListener.Get (btnScreen.gameObject).onPress += OnPressScreen;
		UIEventListener.Get (btnBack.gameObject).onClick += OnClickBack;		
		
		
		HideTouchGuid ();
		
		// Starts with one full heart out of one until RefreshAll reads the player's real life
		// count.
		SetLife (1, 1);
		
		
		_stageNum = 1;
		// The stage number is parsed from the scene name after its first five characters; a tail
		// of "12" gives 12. If the tail is not an integer, TryParse writes 0 over the default of
		// 1.
		int.TryParse (Application.loadedLevelName.Substring (5), out _stageNum);


		// Builds the star effect pool across several frames; see MakeStarEffProcess.
		StartCoroutine (MakeStarEffProcess ());

		_displayPetSkillData = null;
		_displayCharSkillData = null;

		popupPause.gameObject.SetActive (false);
		popupContinue.gameObject.SetActive (false);
		
		lblGotStarNum.gameObject.SetActive (true);
		lblGotStarNum_bonus.gameObject.SetActive (false);

		talkBubble.gameObject.SetActive (false);



		// The PLAY_SEC option set to "Y" enables the play clock. Any other value hides the clock,
		// and Update then clears the recorded play time.
		if (Util.GetDictionaryValue (PlayerInfo.gameOption, "PLAY_SEC") == "Y") {
			PlayerInfo.isUsePlaySec = true;
			pnlTime.gameObject.SetActive (true);
		} else {
			PlayerInfo.isUsePlaySec = false;
			pnlTime.gameObject.SetActive (false);
		}



		Util.UpdateResolution ();


		if (StageManager.instance.isTutorial) {
			removablePanelInTutorial.SetActive(false);
		}

	}

	/// <summary>
	/// Fills the pool with the base effect plus 49 clones that share its parent, local position and
	/// scale. It yields after each clone, so the pool reaches 50 only after 49 frames; until then,
	/// PlayGetStarEffect wraps over the smaller pool.
	/// </summary>
	private IEnumerator MakeStarEffProcess(){
		_gotStars.Clear ();
		_gotStars.Add (gotStarEffectBase);
		for (int i=1; i<50; i++) {
			_gotStars.Add ((UIStarEffect)Instantiate (_gotStars [0]));
			_gotStars [_gotStars.Count - 1].transform.parent = _gotStars [0].transform.parent;
			_gotStars [_gotStars.Count - 1].transform.localPosition = _gotStars [0].transform.localPosition;
			_gotStars [_gotStars.Count - 1].transform.localScale = _gotStars [0].transform.localScale;
			yield return null;
		}
		_starEffectIndex = 0;
	}

	private	int time_int;
	private	Xint timeTotal_int;

	private float _targetScoreGradeValue;
	private int _tmpIndex;
	private int _tmpScoreGrade;
	private float _tmpCount;
	void Update ()
	{
		// Skips the first five frames: _tmpCount rises by one per frame until it reaches 5.
		if (_tmpCount < 5f) {
			_tmpCount++;
			return;
		}

		// Whole seconds since running began; 125.7 s becomes 125.
		timeTotal_int.Set ((int)(Time.realtimeSinceStartup - timeStartRun));


		// From one hour on, the clock freezes at 60:00. Below that, 125 s gives elapsedMin 2 and
		// elapsedSec 5, shown as 02:05.
		if (timeTotal_int >= 60 * 60) {
			time_int = 60 * 60;
			elapsedSec = 0;
			elapsedMin = 60;
		} else {
			time_int = timeTotal_int.Get ();
			elapsedSec = (time_int) % 60;											
			elapsedMin = (time_int%(60 * 60)) / 60;
		}
		
		// The touch guide blinks by alternating alpha 0.8 for 0.2 s with alpha 1 for 0.7 s,
		// reusing _isSimplePauseIconType as the phase flag.
		if (pnlTouchToRun.gameObject.activeInHierarchy && _timeTouchToRunFlip < Time.time) {
			_isSimplePauseIconType = !_isSimplePauseIconType;
			
			if (_isSimplePauseIconType) {
				pnlTouchToRun.alpha = 0.8f;
				_timeTouchToRunFlip = Time.time + 0.2f;
			} else {
				pnlTouchToRun.alpha = 1;
				_timeTouchToRunFlip = Time.time + 0.7f;
			}
		}
		
		// Publishes the displayed time to PlayerInfo only while the clock option is on and running
		// has started; otherwise the stored values are cleared.
		if (PlayerInfo.isUsePlaySec && timeStartRun> 0) {					
			lblTime.text = string.Format ("{0:D2}:{1:D2}", elapsedMin, elapsedSec);
			PlayerInfo.lastStagePlayMinSec = lblTime.text;
			PlayerInfo.lastStagePlaySec = timeTotal_int.Get ();
		} else {			
			PlayerInfo.lastStagePlayMinSec = null;
			PlayerInfo.lastStagePlaySec = 0;
		}

		// Example pop with resting scale 1: step 1 grows 5% per frame, 1.05 then 1.1025, and stops
		// once the scale is at least 1.1. Step 2 shrinks 5% per frame, 1.047 then 0.995, until the
		// scale is no longer above 1. Step 3 snaps back to exactly 1.
		if(starHomeEffectStep > 0){
			switch (starHomeEffectStep) {
			case 1:
				if(getStarEndObject.transform.localScale.x < getStarEndInitScale.x * 1.1f){
					getStarEndObject.transform.localScale = getStarEndObject.transform.localScale * 1.05f;
				}else{
					starHomeEffectStep = 2;
				}
				break;
			case 2:
				if(getStarEndObject.transform.localScale.x > getStarEndInitScale.x){
					getStarEndObject.transform.localScale = getStarEndObject.transform.localScale * 0.95f;
				}else{
					starHomeEffectStep = 3;
				}
				break;
			default:
				getStarEndObject.transform.localScale = getStarEndInitScale;
				starHomeEffectStep = 0;
				break;
			}
		}



		// The progress bar is updated only while the player is alive and a stage is set. The
		// stage's total distance minus 5 serves as the full length, and a completed run pins the
		// player icon at the end with 1 of 1.
		if (Player.instance != null 
		    && Player.instance.nowPlayingStage != null 
		    && !Player.instance.IsDie () 
		    && !Player.instance.IsPreDie () 
		    ) {
			if (Player.instance.IsComplete ()) {
				distance.RefreshPlayer (1f, 1f);
			} else {
				distance.RefreshPlayer (Player.instance.nowPlayingStage.GetPlayerDistance (), Player.instance.nowPlayingStage.GetTotalDistance() - 5);
			}
			distance.RefreshBoss (Player.instance.nowPlayingStage.GetBossDistance(), Player.instance.nowPlayingStage.GetTotalDistance() - 5);
		}

		_tmpScoreGrade = StageManager.instance.GetScoreGrade();
		_targetScoreGradeValue = StageManager.instance.GetClearGradeValue ();

		_fixedTime = Time.realtimeSinceStartup;

		// Once the resume delay has passed, the guide-icon timer advances in steps of 0.15 s.
		if(_isSimplePause){

			if(_timeFixedSimpleResumable < _fixedTime){
				
				if(_timeFixedSimplePauseChangeGuideIcon < _fixedTime){
					
					_timeFixedSimplePauseChangeGuideIcon = _fixedTime + 0.15f;
					
				}
				
			}
		}

		// The recording marker shows only when StandaloneManager exists, recording checks are on
		// and recording is active.
		if (StandaloneManager.instance != null 
				&& StandaloneManager.instance.IsRecordCheck () 
				&& StandaloneManager.instance.IsRecording ()) {
			sprRec.gameObject.SetActive (true);
		} else {
			sprRec.gameObject.SetActive (false);
		}

		CheckKeyboard ();

	}

	/// <summary>
	/// Escape closes one layer per press, in this order: system popup, shop panel, continue popup,
	/// pause popup. Only when none of these is open does it open the pause popup. It is ignored
	/// while the loading screen is active.
	/// </summary>
	private void CheckKeyboard () {


		if(Input.GetKeyDown(KeyCode.Escape) && !UILoadingProgress.instance.gameObject.activeSelf){

			if (UISystemPopup.IsOpenPopup ()) {
				UISystemPopup.instance.OnClickClose (null);
			}else if (SubPanelShop.IsOpened()) {
				SubPanelShop.GetInstace().HidePanel();
			}else if(popupContinue.gameObject.activeInHierarchy){
				popupContinue.OnClickClose(null);
			}else if (popupPause.body.gameObject.activeInHierarchy) {
				popupPause.OnClickContinue (null);
			} else {
				Pause (true);
			}

		}


	}

	/// <summary>
	/// Shows the guide at its native pixel size and schedules the first blink 0.5 s later.
	/// </summary>
	public void ShowTouchGuid ()
	{
		pnlTouchToRun.MakePixelPerfect ();
		pnlTouchToRun.gameObject.SetActive (true);
		_timeTouchToRunFlip = Time.time + 0.5f;

	}
	
	public void HideTouchGuid ()
	{
		pnlTouchToRun.gameObject.SetActive (false);
	}

	// method
	public void SetLife (int lifeNum_p, int maxNum_p)
	{
		// A maxNum_p of 0 or less keeps the previous maximum; the heart row is redrawn at once.
		leftLife = lifeNum_p;
		
		if (maxNum_p > 0) {
			maxLife = maxNum_p;
		}
		
		RefreshLife ();

	}
	
	public void SetEnergy (float energyNum_p, float maxNum_p)
	{
		// Same rule for the maximum as in SetLife.
		leftEnergy = energyNum_p;

		if (maxNum_p > 0) {
			maxEnergy = maxNum_p;
		}

	}
	
	public void RefreshAll ()
	{
		// In a tutorial, the left-top and left-bottom HUD roots are hidden.
		if(StageManager.instance.isTutorial){
			uiRoot_LT.SetActive(false);
			uiRoot_LB.SetActive(false);
		}

		leftLife = Player.instance.GetLifeNum ();
		RefreshLife ();

		leftEnergy = Player.instance.GetEnergyNum ();


		lblStage.text = _stageNum.ToString();


		RefreshStarNum ();

		// Boost icons are packed from slot 0 in the fixed order magnet, shield, potion. With only
		// shield and potion active, they fill slots 0 and 1. pnlBoostIcons needs one slot per
		// active boost.
		boosterIconIndex_RefreshAll = 0;

		for (int i=0; i<pnlBoostIcons.Length; i++) {
			pnlBoostIcons[i].gameObject.SetActive(false);
		}

		if(Player.instance.itemStatusManager.IsMagnet()){
			pnlBoostIcons[boosterIconIndex_RefreshAll].gameObject.SetActive(true);
			pnlBoostIcons[boosterIconIndex_RefreshAll].spriteName  = "img_item_booster04";
			boosterIconIndex_RefreshAll ++;
		}

		if(Player.instance.itemStatusManager.IsShield()){
			pnlBoostIcons[boosterIconIndex_RefreshAll].gameObject.SetActive(true);
			pnlBoostIcons[boosterIconIndex_RefreshAll].spriteName  = "img_item_booster01";
			boosterIconIndex_RefreshAll ++;
		}

		if(Player.instance.itemStatusManager.IsPotion()){
			pnlBoostIcons[boosterIconIndex_RefreshAll].gameObject.SetActive(true);
			pnlBoostIcons[boosterIconIndex_RefreshAll].spriteName  = "img_item_booster02";
			boosterIconIndex_RefreshAll ++;
		}

	}

	public void RefreshStarNum(){

		// Grade sprite names use a two-digit grade, so grade 3 gives img_clear_grade03. The main
		// label shows got/total and the bonus label shows the got count alone.
		pnlScoreGrade.spriteName = string.Format("img_clear_grade{0:D2}", StageManager.instance.GetScoreGrade());

		lblGotStarNum.text = string.Concat(StageManager.instance.GetGettingStarNum().ToString() ,"/", StageManager.instance.GetTotalStarNum().ToString());	
		lblGotStarNum_bonus.text = StageManager.instance.GetGettingStarNum().ToString();	
	}

	private void RefreshLife ()
	{
		// Clones the first heart until there is one per remaining life, each 65 units right of the
		// previous one, so the list only grows.
		while (pnlLifes.Count < leftLife) {
			pnlLifes.Add((UISprite)Instantiate(pnlLifes[0]));
			pnlLifes[pnlLifes.Count - 1].transform.parent = pnlLifes[pnlLifes.Count - 2].transform.parent;
			pnlLifes[pnlLifes.Count - 1].transform.localScale = pnlLifes[pnlLifes.Count - 2].transform.localScale;
			pnlLifes[pnlLifes.Count - 1].transform.localPosition = pnlLifes[pnlLifes.Count - 2].transform.localPosition + (Vector3.right * 65);
		}

		// Hearts at or past maxLife are hidden. The others show heart01 for remaining lives and
		// heart02 for lost ones; leftLife 2 with maxLife 3 gives full, full, empty.
		for (int i = 0; i < pnlLifes.Count; i++) {
			if (i >= maxLife) {
				pnlLifes [i].gameObject.SetActive (false);
			} else {
				pnlLifes [i].gameObject.SetActive (true);

				if (i < leftLife) {
					pnlLifes [i].spriteName = "icon_game_heart01";
				} else {
					pnlLifes [i].spriteName = "icon_game_heart02";
				}
			}
		}
	}

	public void SetButtonLock(bool b_p){
		_isBtnLock = b_p;
	}

	public void PlayGetStarEffect(Vector3 screenPos_p){
		// Converts the screen point through the UI camera and launches the next pooled effect
		// toward the counter. The index wraps to 0 at the end of the pool, so a burst larger than
		// the pool reuses effects from its start.
		_starEffectPos = uicamera.ScreenToWorldPoint (screenPos_p);

		_gotStars [_starEffectIndex].StartEffect (_starEffectPos, getStarEndObject.transform.position);
		_starEffectIndex++;
		if (_starEffectIndex >= _gotStars.Count) {
			_starEffectIndex = 0;
		}
	}

	public void PlayGetStarUIEffect(){
		// Restarts the pop from the resting scale, even if one is already in progress.
		starHomeEffectStep = 1;
		getStarEndObject.transform.localScale = getStarEndInitScale;
	}
	
	// event
	private void OnPressScreen (GameObject go, bool state_p)
	{		
		// Presses and releases both arrive here and are counted, even while the buttons are
		// locked.
		StageManager.instance.touchNumTotal++;
		
		if (!_isBtnLock) {
			
			// During a simple pause, only a press-down after the resume delay resumes, passing the
			// press to the player first when touch use was requested; releases are dropped.
			if (_isSimplePause) {
				if (_timeFixedSimpleResumable < _fixedTime && state_p==true) {
					
					if (_isSimplePauseUseTouch) {
						Player.instance.SetTouchAction (state_p, true);
					}
					
					SimpleResume ();
				}
			}else{
				// Outside a simple pause, both press and release go to the player.
				Player.instance.SetTouchAction (state_p, false);
			}
			
		}
	}
	
	private void OnClickBack (GameObject go)
	{
		if (!_isBtnLock) {
			instance.Pause (true);
		}
	}
	
	public void Pause (bool isPause_p)
	{
		// Opening requires several things: no pause popup already shown and no game-start loading
		// screen. There must also be no simple pause, and the player must be live and not ready,
		// complete or in a control-lock zone. Opening locks the buttons and adds to pauseNum.
		if (isPause_p) {
			if(!popupPause.gameObject.activeSelf){
				if(UILoadingProgressGameStart.instance == null || !UILoadingProgressGameStart.instance.gameObject.activeSelf){
					if (!_isSimplePause && !Player.instance.IsComplete () && !Player.instance.IsReady () && Player.instance.IsLive() && !Player.instance.IsControllLockZone()) {
						SetButtonLock(true);
						popupPause.Open ();

						if (StageManager.instance != null) {
							StageManager.instance.pauseNum ++;
						}
					}
				}
			}
		} else {

			popupPause.Close ();
		}
	}
	
	public void SimplePause (bool isUseTouch_p)
	{
		// Freezes game time. A resume press is accepted only after 0.3 s of real time past the
		// last Update; with _fixedTime at 10.0, resuming works after 10.3.
		_isSimplePause = true;
		_isSimplePauseIconType = false;
		_timeFixedSimpleResumable = _fixedTime + 0.3f;
		_timeFixedSimplePauseChangeGuideIcon = _timeFixedSimpleResumable;
		Time.timeScale = 0;
		_isSimplePauseUseTouch = isUseTouch_p;
	}
	
	public void SimpleResume ()
	{
		// Restores normal time and ends the talk bubble if its touch prompt is showing.
		_isSimplePause = false;
		_isSimplePauseUseTouch = false;
		Time.timeScale = 1;

		if(talkBubble.touchBubble.gameObject.activeInHierarchy){
			talkBubble.EndTalk();
		}
	}
	
	private void OnApplicationPause (bool flag)
	{
		// Going to the background opens the pause popup, but only more than 10 real seconds after
		// Start.
		if (flag) {
			if(Time.realtimeSinceStartup > _timeGameStartRealTime + 10){
				Pause (true);
			}
		}
		
	}

	#region for store
	private string[] tmpCharCodes = { "CHAR1", "CHAR1", "CHAR1", "CHAR1", "CHAR2", "CHAR2", "CHAR2", "CHAR2", "CHAR3", "CHAR3", "CHAR3", "CHAR3" };
	private string[] tmpCostumeCodes = { "CSTM1A", "CSTM1B", "CSTM1C", "CSTM1D", "CSTM2A", "CSTM2B", "CSTM2C", "CSTM2D", "CSTM3A", "CSTM3B", "CSTM3C", "CSTM3D" };

	private Vector3 tmpPosition = new Vector3(0,0,0);

	private int boosterIconIndex_RefreshAll = 0;
	private int _i_RefreshLife;


	private PetSkillData _displayPetSkillData;
	private CharacterSkillData _displayCharSkillData;

	#endregion

	private float _timeGameStartRealTime;
}
