/*
 * Controls one play of a stage through the static instance set in Awake. Start resets checkpoint
 * and camera state, loads the transition, sounds, pet and damage data, sets star thresholds, picks
 * background music and begins the play log. During play it counts stars and collects a key/value
 * log. SendFinish builds the result, stores a copy of the values and passes it to
 * StandaloneManager.Finish. ExitFromThisStage clears static references and runs GameEndProcess,
 * which fades the music, plays the transition backward, stops recording and loads stageselect. The
 * star count maps onto a 0–5 grade and onto a 0–1 fraction through the thresholds 0, 40, 70, 95
 * and 100.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class StageManager : MonoBehaviour
{
	
	public float playerBaseSpeed = 11;
	public int themeNum = -1;
	public static GameObject playmaker_resource;
	public static StageManager instance;
	public UIRoot gameUI;
	public Player player;
	public bool isTutorial;
	public int pauseNum;
	public int touchNumTotal;
	public int touchNumUseful;
	public int continueNum;
	
	// test
	public float damageDefault;
	public float damagePerSec;
	public float testPlayerHP;
	public string testPlayerSkillCode = String.Empty;
	
	
	public StageDamageData stageDamageData;
	
	private Xint _starScoreGrade1;
	private Xint _starScoreGrade2;
	private Xint _starScoreGrade3;
	private Xint _starScoreGrade4;
	private Xint _starScoreGrade5;

	private int _totalStarNum = 0;
	
	private float _timeStart;
	
	// log
	public Dictionary<String, String> playDatas = new Dictionary<String, String>();
	
	/// <summary>
	/// Stars collected this play, which the grade methods compare with the thresholds.
	/// </summary>
	private Xint _gettingStartNum;
	
	// 연출
	private EMTransition startTransition;
	
	// sound
	private AudioManager audioManager;
	private GameObject _high;
	private GameObject _low;
	private AudioSource _bgm;

	public bool isStartRandomStage = false;
	
	private float _pbTrackValue;
	
	public void SetBgm( AudioSource bgm_p ) { _bgm = bgm_p; }
	
	private int _logSeq = 0;
	
	void Awake()
	{		
		_totalStarNum = 0;
		// Set in Awake so that code running in other components' Start can already reach instance.
		instance = this;
	}
	
	/// <summary>
	/// Holds the values of the last SendFinish call so SendFinishRetry can rebuild the result.
	/// </summary>
	private Xint _reservationStageNum;
	private String _reservationStageType;
	private Dictionary<String,String> _reservationPlayResult;
	private Dictionary<String,String> _reservationPlayData;
	private Xbool _reservationComplete;
	
	/// <summary>
	/// Setting the flag ends the per-frame touch lock applied in Update for random stages.
	/// </summary>
	public void SetRandomStageStartable() 
	{
		isStartRandomStage = true;
		
		if( Player.instance != null ) 
		{
			Player.instance.RefreshDatasFromGameOptions();
			
			if( UIMainGame.instance != null ) 
				UIMainGame.instance.RefreshAll();
		}
	}
	
	// Use this for initialization
	void Start()
	{
		// Goes first because it resets the CheckPoint static state and sets the player speed
		// before anything else loads.
		StartStageProperty();
		LoadGameStartTransitionFromResource();
		
		LoadGameSoundFromResource();

		LoadPet();
		LoadStageDamageData();
		
		_gettingStartNum = new Xint(0);
		
		_starScoreGrade1 = new Xint(0);
		_starScoreGrade2 = new Xint(40);
		_starScoreGrade3 = new Xint(70);
		_starScoreGrade4 = new Xint(95);
		_starScoreGrade5 = new Xint(100);
		
		_high = GameObject.Find("ART_HIGH");
		
		if (_high != null && !Option.GetHighQuality())  
			_high.SetActive(false);
		
		if( _bgm == null ) 
		{
			// Random.Range with integers excludes the upper bound. Stages up to 20 get 1–3, up to
			// 40 get 4–6, up to 60 get 7–9, and higher stages keep 1, so 5 loads "BGM_05".
			int bgmNum = 1;
			
			if(UISelectStageSlot.lastSelectedStageNum <= 20)
			{
				bgmNum = UnityEngine.Random.Range(1, 4);
			}
			else if(UISelectStageSlot.lastSelectedStageNum <= 40 )
			{
				bgmNum = UnityEngine.Random.Range(4, 7);
			}
			else if(UISelectStageSlot.lastSelectedStageNum <= 60 )
			{
				bgmNum = UnityEngine.Random.Range(7, 10);
			}
			
			if( Option.GetBgm() && ResourceManager.instance != null ) 
				ResourceManager.instance.LoadBgm( String.Format( "BGM_{0:D2}" , bgmNum ) );
		}
		
		// Real time is not affected by Time.timeScale, so TOTAL_PLAY_SEC includes paused time.
		_timeStart = Time.realtimeSinceStartup;
		
		pauseNum = 0;
		touchNumTotal = 0;
		touchNumUseful = 0;
		continueNum = 0;
		
		AddPlayLog( "TIME_START" , System.DateTime.Now.ToString() );

		if(isTutorial)
		Debug.LogError("Tutorial stage");
		
		// Recording starts only for a selected stage number above 0 when the record check passes.
		if (UISelectStageSlot.lastSelectedStageNum > 0
		    && StandaloneManager.instance != null 
		    && StandaloneManager.instance.IsRecordCheck() )
			StandaloneManager.instance.StartRecord();
	}
	
	private void LoadStageDamageData()
	{
		if( ResourceManager.instance == null ) return;
		
		stageDamageData = ResourceManager.GetStageDamageData( String.Format( CodeDatas.stageName , UISelectStageSlot.lastSelectedStageNum ) );
	}
	
	void Update(){
		// Renews a touch lock of 1 on every frame until SetRandomStageStartable runs.
		if (PlayerInfo.stageType == "RANDOM" && !isStartRandomStage && Player.instance != null) {
			Player.instance.SetTouchLockTime (1);
		}
	}
	
	private void LoadPet() 
	{
		if( !String.IsNullOrEmpty( PlayerInfo.petCode ) ) {
			Instantiate(Resources.Load("Pet", typeof(Pet)));
		}
	}
	
	private void StartStageProperty()
	{
		CheckPoint.Reset ();
		
		Player.instance.SetMaxSpeed( playerBaseSpeed );
		
		CameraTracker.isMoveLock = false;
		CameraTracker.isMoveLockTarget = false;
		CameraTracker.SetCameraMultplie( 1f );
	}
	
	public void LoadGameStartTransitionFromResource() 
	{
		// Creates the one transition object that PlayGameStartTransition plays forward and
		// PlayGameEndTransition plays backward.
		startTransition = GameObject.Instantiate( Resources.Load( "Transition_StartGame" , typeof( EMTransition ) ) ) as EMTransition;
	}
	
	public void LoadGameSoundFromResource() 
	{
		if( ResourceManager.instance != null ) 
			ResourceManager.instance.LoadSoundInGame( PlayerInfo.charCode );
	}
	
	public void PlayGameStartTransition() 
	{
		if( !startTransition.gameObject.activeSelf ) 
			startTransition.gameObject.SetActive( true );
		
		startTransition.PlayForward();
	}
	
	public void PlayGameEndTransition() 
	{
		if( !startTransition.gameObject.activeSelf ) 
			startTransition.gameObject.SetActive( true );
		
		startTransition.PlayBackword();
	}
	
	public void AddPlayLog( string key_p , string value_p ) 
	{
		// A zero-padded sequence prefix keeps keys unique, so repeated keys such as the checkpoint
		// entries do not make Dictionary.Add throw. At sequence 7, "SCORE" becomes "0007_SCORE".
		StageManager.instance.playDatas.Add( String.Format( "{0:D4}" , _logSeq ) + "_" + key_p , value_p );
		
		_logSeq ++;
	}
	
	public void SaveScore() 
	{
		// Stores only a better grade. GetInt returns 0 when nothing has been saved.
		int prevScore = PlayerPrefs.GetInt( String.Format( "TEST_STAGE_CLEAR_{0:D4}" , UISelectStageSlot.lastSelectedStageNum ) );
		if( prevScore < GetScoreGrade() ) PlayerPrefs.SetInt( String.Format( "TEST_STAGE_CLEAR_{0:D4}" , UISelectStageSlot.lastSelectedStageNum ) , GetScoreGrade() );
	}
	
	public void SendFinish( bool isComplete_p , string stageType )
	{	
		// 스테이지 번호
		int stageNum = UISelectStageSlot.lastSelectedStageNum;
		
		// 결과 
		Dictionary<String,String> playResult = new Dictionary<String, String>();
		// A completed bonus stage always rates 1 and another completed stage gets its grade. A
		// failure rates 0 and adds the damage reason as FAILCODE.
		if( isComplete_p ) {
			
			if( stageType == "BONUS" ) {
				playResult.Add( "RATING", "1" );
			}
			else {
				playResult.Add( "RATING", GetScoreGrade().ToString() );
			}
			
		}
		else {
			playResult.Add( "RATING", "0" );
			
			playResult.Add( "FAILCODE", PlayerInfo.lastDamageReason );
		}
		
		if( PlayerInfo.isUsePlaySec )
			playResult.Add( "PLAY_SEC" , PlayerInfo.lastStagePlaySec.ToString() );
		playResult.Add( "STARCOUNT" , GetGettingStarNum().ToString() );
		playResult.Add( "CHECKPOINT" , CheckPoint.lastCheckPointNum.ToString() );

		
		// End statistics go into the log before it is handed on.
		AddPlayLog( "TIME_END" , System.DateTime.Now.ToString() );
		AddPlayLog( "TOTAL_PLAY_SEC" , (Time.realtimeSinceStartup - _timeStart).ToString() );
		AddPlayLog( "PAUSE_NUM" , pauseNum.ToString() );
		AddPlayLog( "TOUCH_TOTAL_NUM" , touchNumTotal.ToString() );
		AddPlayLog( "TOUCH_USEFUL_NUM" , touchNumUseful.ToString() );
		AddPlayLog( "CONTINUE_NUM" , continueNum.ToString() );
		AddPlayLog( "SCORE" , _gettingStartNum.ToString() );
		AddPlayLog( "RATING" , GetScoreGrade().ToString() );
		
		_reservationStageNum = new Xint( stageNum );
		_reservationStageType = stageType;
		_reservationPlayResult = playResult;
		// Stores the reference to the same playDatas dictionary, not a copy.
		_reservationPlayData = playDatas;
		_reservationComplete = new Xbool( isComplete_p );
	
		StandaloneManager.instance.Finish( stageNum , stageType , playResult , playDatas );
	}
	
	public void SendFinishRetry()
	{	
		// 결과 
		Dictionary<String,String> playResult = new Dictionary<String, String>();
		// Rebuilds RATING from the stored completion flag and stage type with the same rules as
		// SendFinish. A completed non-bonus stage uses the current star count.
		if( _reservationComplete ) {
			
			if( _reservationStageType == "BONUS" ) {
				playResult.Add( "RATING", "1" );	
			}
			else {
				playResult.Add( "RATING", GetScoreGrade().ToString() );
			}
			
		}
		else {
			playResult.Add( "RATING", "0" );
		}
		
		
	}
	
	public void ExitFromThisStage()
	{
		// The star count is saved to PlayerInfo before the static references are cleared.
		PlayerInfo.lastStageGotStarNum = GetGettingStarNum();
		
		ObjectResetter.ClearList();
		Monster.S = null;
		Monster.B = null;
		Monster.F = null;
		
		StartCoroutine( GameEndProcess() );
	}
	
	private IEnumerator GameEndProcess() 
	{
		GAME_DATA.bLoadStageSelectSceneFromStageManager = true;
		
		// The fade runs in its own coroutine, at the same time as the transition and the waits
		// below.
		StopBGM();
		
		Debug.Log( "START CLOSE TRANSITION : " + Time.realtimeSinceStartup );
		
		PlayGameEndTransition();
		
		// About 1.5 s pass in total between the start of the transition and the asynchronous scene
		// load.
		yield return new WaitForSeconds( 0.5f );
		
		Debug.LogError( "START LOADING : CHAR RUN : " + Time.realtimeSinceStartup );
		
		UILoadingProgressGameStart.SetActive( true );
		
		if (StandaloneManager.instance != null)
		{
			Debug.Log("Is Recording : " + StandaloneManager.instance.IsRecording().ToString());
			if (StandaloneManager.instance.IsRecording())
				StandaloneManager.instance.StopRecord();
		}
		
		yield return new WaitForSeconds(1f);
		
		Application.LoadLevelAsync("stageselect");
	
		yield return null;
	}
	
	public void PlayBGM()
	{
		StartCoroutine(PlayBGMProcess());	
	}
	
	private IEnumerator PlayBGMProcess()
	{
		// Raises the volume by 0.05 every 0.1 s until it reaches 0.45, about 0.9 s, then sets it
		// to 0.5. It needs _bgm to be set first.
		_bgm.volume = 0f;
		_bgm.Play();
		
		while( _bgm.volume < 0.45f ) 
		{ _bgm.volume += 0.05f; yield return new WaitForSeconds( 0.1f ); }
		
		_bgm.volume = 0.5f;
		if( !_bgm.isPlaying ) _bgm.Play();
	}
	
	private void StopBGM()
	{
		StartCoroutine( StopBGMProcess() );	
	}
	
	private IEnumerator StopBGMProcess()
	{
		// Lowers the volume by 0.05 every 0.1 s until it reaches 0.05 or less, then stops the
		// clip. Starting from 0.5 this takes about a second.
		yield return new WaitForSeconds( 0.1f );
		
		if ( _bgm != null)
		{
			while (_bgm.volume > 0.05f) { _bgm.volume -= 0.05f;  yield return new WaitForSeconds( 0.1f ); }
			
			_bgm.Stop();
		}
	}
	
	
	/// <summary>
	/// This counts the stars that can be collected, separate from the collected count in
	/// AddGettingStarNum.
	/// </summary>
	public void AddTotalStarNum( int num_p ) 
	{	
		_totalStarNum += num_p;
		
		if( UIMainGame.instance != null ) 
			UIMainGame.instance.RefreshStarNum();
	}
	
	public void AddGettingStarNum( int num_p ) 
	{
		_gettingStartNum.Add( num_p );
		
		UIMainGame.instance.RefreshStarNum();
	}
	
	public int GetTotalStarNum() {
		
		return _totalStarNum;	
	}
	
	public int GetGettingStarNum() {
		return _gettingStartNum;	
	}
	
	public float GetClearGradeValue() {
		// Interpolates linearly inside each threshold band. 80 stars fall in the 70–95 band,
		// giving 0.5 + 10/25 × 0.25 = 0.6. 100 or more gives 1.
		if( _gettingStartNum >= _starScoreGrade5 ) return 1;
		else if( _gettingStartNum >= _starScoreGrade4 ) return 0.75f + (float)(_gettingStartNum - _starScoreGrade4) / (float)(_starScoreGrade5 - _starScoreGrade4) * (1 - 0.75f);
		else if( _gettingStartNum >= _starScoreGrade3 ) return 0.5f + (float)(_gettingStartNum - _starScoreGrade3) / (float)(_starScoreGrade4 - _starScoreGrade3) * (0.75f - 0.5f);
		else if( _gettingStartNum >= _starScoreGrade2 ) return 0.25f + (float)(_gettingStartNum - _starScoreGrade2) / (float)(_starScoreGrade3 - _starScoreGrade2) * (0.5f - 0.25f);
		else if( _gettingStartNum >= _starScoreGrade1 ) return 0f + (float)(_gettingStartNum - _starScoreGrade1) / (float)(_starScoreGrade2 -_starScoreGrade1) * (0.25f - 0f);
		return 0; 
	}
	
	public int GetScoreGrade()
	{
		// The lowest threshold is 0, so any non-negative count scores at least 1. For example, 80
		// stars gives grade 3.
		if( _starScoreGrade5 <= _gettingStartNum ) return 5;
		else if( _starScoreGrade4 <= _gettingStartNum ) return 4;
		else if( _starScoreGrade3 <= _gettingStartNum ) return 3;
		else if( _starScoreGrade2 <= _gettingStartNum ) return 2;
		else if( _starScoreGrade1 <= _gettingStartNum ) return 1;
		return 0;
	}
}
