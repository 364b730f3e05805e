/*
 * Stage fail popup. Each show reads the failed stage from GAME_DATA.lastStage, fills the texts and
 * logs the failure. It then spawns the player's character looping "die" at triple speed and wires
 * the close, retry and share buttons. When a finished recording exists, retry and share sit side
 * by side on a wider back panel; otherwise retry is centred and share is hidden. Retry hides the
 * popup and opens the ready panel for the same stage. The fail sound plays 1.5 seconds after
 * showing.
 */
using UnityEngine;
using System.Collections;


public class SubPanelStageFail : SubPanelBasic {

	public UILabel lblTitle;
	public UILabel lblReplay;	
	public UILabel lblShareRec;
	public UILabel lblText;	
	
	private int failedStageNum;

	
	public CharacterAnimation charAni;
	
	public GameObject btnClose;
	public GameObject btnRetry;
	public GameObject btnShareRec;

	//reposition
	public UISprite pnlBack;

	
	private static Object resourceData;

	private string stageType;
	/// <summary>
	/// Scratch value for moving buttons: localPosition returns a copy of the Vector3, so x is
	/// changed on the copy and assigned back.
	/// </summary>
	Vector3 _posVec;



	
    public static SubPanelStageFail instance = null;
    public static SubPanelStageFail GetInstace()
    {
		if(instance == null) {
  			if(resourceData==null){
        		resourceData = Resources.Load("panels/SubPanelStageFail", typeof(SubPanelStageFail));
			}
			
          	instance = Instantiate(resourceData) as SubPanelStageFail;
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
    /// Only stores the stage type; everything else is read in DoBeforeShow.
    /// </summary>
    public void Init(string _stageType)
    {
		stageType = _stageType;
	}

	public override void DoBeforeShow() {

		// Captured at show time, so ShareRec sends the stage this popup was opened for.
		failedStageNum = GAME_DATA.lastStage;
		lblTitle.text = TextData.instance.GetText("STAGE_FAIL_TITLE", failedStageNum);
		lblReplay.text = TextData.instance.GetText("BTN_REPLAY", failedStageNum);
		lblText.text = TextData.instance.GetText("STAGE_FAIL_ADVICE");
		lblShareRec.text = TextData.instance.GetText("BTN_SHARE");

		FacebookManager.Log("FAIL_STAGE_" + failedStageNum);


		// Created only when missing; DoAfterHide clears it, so each show after a hide spawns a
		// fresh character.
		if(charAni == null) {
			string MY_COSTUME =GAME_DATA.GetCostume(GAME_DATA.gameOptions["USING_CHAR"]);

			charAni = ResourceManager.GetCharacterAnimation(GAME_DATA.gameOptions["USING_CHAR"] , MY_COSTUME, false );
			charAni.SetAnimation(0,"die",true);
			charAni.SetTimeScale(3);
			charAni.gameObject.transform.parent = gameObject.transform;
			charAni.gameObject.transform.localPosition = new Vector3(0,3,0);
			charAni.gameObject.transform.localScale = Vector3.one * 70;
			charAni.skelAni.renderer.sortingOrder = 1;
			charAni.skelAni.renderer.material.renderQueue = 3000;
			charAni.skelAni.gameObject.layer = currentLayer;
		}
		

		UIEventListener.Get( btnClose ).onClick = ClosePopup;
		UIEventListener.Get( btnRetry ).onClick = RetryStage;	
		UIEventListener.Get( btnShareRec ).onClick = ShareRec;	

		// Both branches set every position and width they touch, so switching between the two
		// states leaves no stale layout. Wide: retry 145, share -145, close 320, back 660. Narrow:
		// retry 0, close 274, back 580.
		if(StandaloneManager.instance.IsRecordingFinished() && StandaloneManager.instance.IsRecordCheck())
		{
			//카메라가 켜져있을 경우 공유하기버튼과 트라이버튼을 켜준다.
			//위치를 180도로 변경해서 서로 위치가 변경하도록 해준다.
			_posVec = btnRetry.transform.localPosition;
			_posVec.x = 145;
			btnRetry.transform.localPosition = _posVec;

			_posVec = btnShareRec.transform.localPosition;
			_posVec.x = -145;
			btnShareRec.transform.localPosition = _posVec;

			btnRetry.SetActive(true);
			btnShareRec.SetActive(true);

			//닫기버튼 위치 변경
			_posVec = btnClose.transform.localPosition;
			_posVec.x = 320;
			btnClose.transform.localPosition = _posVec;

			//사이즈 넓히기
			pnlBack.width = 660;
		}
		else
		{
			//트라이버튼 이동
			_posVec = btnRetry.transform.localPosition;
			_posVec.x = 0;
			btnRetry.transform.localPosition = _posVec;


			//통상 버튼 켜기 그리고 공유버튼 끄기
			btnRetry.SetActive(true);
			btnShareRec.SetActive(false);

			//닫기버튼 위치 변경
			_posVec = btnClose.transform.localPosition;
			_posVec.x = 274;
			btnClose.transform.localPosition = _posVec;

			//사이즈 되돌리기
			pnlBack.width = 580;
		}


		// The coroutine runs on this component and plays the fail sound once the 1.5 second wait
		// ends.
		StartCoroutine(PopupSound());
	}

	IEnumerator PopupSound() {
		yield return new WaitForSeconds(1.5f);
		UIAudioManager.PlaySound(UIAudioManager.SOUND.STAGE_FAIL);		
	}
		
	
	
	public override void DoAfterHide() {
		if(charAni != null) {
			Destroy(charAni.transform.GetComponentInChildren<CharacterAnimation>().gameObject);
			charAni = null;
		}
	}

	
	public void ClosePopup(GameObject go) {
		HidePanel();		
	}
		
	public void RetryStage(GameObject go) {

		// The popup hides before the ready panel opens; the retry events are logged after that
		// with the same lastStage.
		HideAndReadyPopup();

		// One event carries the stage as a parameter, the other puts the stage number in the event
		// name.
		AdBrixManager.SendLogWithParam("retry_count", GAME_DATA.lastStage.ToString());
		AdBrixManager.SendLog("retry_stage" + GAME_DATA.lastStage.ToString(),false);
	}



	void ShareRec(GameObject go) {
		// When IsUsedReaplyKit is true the share button is hidden before sharing starts.
		if(StandaloneManager.instance.IsUsedReaplyKit()) {
			btnShareRec.SetActive(false);
		}

		StandaloneManager.instance.ShareRecord(failedStageNum, 0);
	}

	void HideAndReadyPopup() {
		HidePanel();

		StageSelectSceneManager.instance.subPanelManager.panelStageReady.ShowReadyPanel(GAME_DATA.lastStage, false);
	
	}
}
