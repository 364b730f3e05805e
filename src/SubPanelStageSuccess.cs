/*
 * Runs the result panel shown after a stage is cleared. Init must come first: it stores the stage
 * number, fills the texts and logs the clear. DoBeforeShow credits the clear gold and wires the
 * buttons. It also picks an ad button by grade, lays out the button row and spawns the winning
 * character. It then grants area-clear bonuses and starts the sound and star coroutines. Close,
 * retry and next-stage all go through NextStep, which may hand off to SubPanelStageClear1 before
 * the panel is hidden and destroyed. Hiding then removes the character and checks costume unlocks.
 */
using UnityEngine;
using System.Collections;

public class SubPanelStageSuccess : SubPanelBasic {
	public UILabel lblTitle;
	public UILabel lblShare;
	public UILabel lblShareRec;
	public UILabel lblDuplicate;
	public UILabel lblRemoveAds;
	public GameObject[] stars;
	
	public CharacterAnimation charAni;
	public UILabel labelGold;
	public UILabel labelStageNum;
	public UILabel labelText;
	public GameObject btnShare;
	public GameObject btnClose;
	public UIButton btnDuplicate;
	public UIButton btnRemoveAds;
	public UIButton btnShareRec;

	public UserProfileAndCharPrefab listItemPrefab;

	public RenderTexture shareTexture;

	public GameObject pnlButtons;
	public UISprite sprBack;

	private int stageNum;
	private string stageType;
	
	private static Object resourceData;

	private int _clearGold;
	private Vector3 _posVec;
	private UIButton showingAdButton;

	public static SubPanelStageSuccess instance = null;
	/// <summary>
	/// Same single-instance pattern as the other panels, loaded from
	/// "panels/SubPanelNormalSuccess".
	/// </summary>
	public static SubPanelStageSuccess GetInstace() {
		if (instance == null) {
			if (resourceData == null) {
				resourceData = Resources.Load("panels/SubPanelNormalSuccess", typeof(SubPanelStageSuccess));
			}
			instance = Instantiate(resourceData) as SubPanelStageSuccess;
		}
		
		return instance;
	}
	public static bool IsOpened()
	{
		// Whether the panel is open is read from its position: it counts as shown when its local x
		// is greater than -100.
		if (instance != null)
		{
			if (instance.gameObject.transform.localPosition.x > -100f)
				return true;
		}
		return false;
	}
	public static void Hide() {
		if (instance == null)
			return;
		instance.HidePanel();
	}
	
	/// <summary>
	/// For stage 12 at grade 4, the log events are "CLEAR_STAGE_12_GRADE4" and "stage_12". The
	/// duplicate button is hidden here and decided again in DoBeforeShow.
	/// </summary>
	public void Init(int _stageNum, string _stageType) {
		stageNum = _stageNum;
		stageType = _stageType;

		labelStageNum.text = stageNum.ToString();
		lblTitle.text = TextData.instance.GetText("STAGE_COMPLETE_TITLE", stageNum);

		lblShare.text = TextData.instance.GetText ("BTN_SHARE");

		lblDuplicate.text = TextData.instance.GetText("BTN_DUPLICATE_REWARD");
		lblRemoveAds.text = TextData.instance.GetText("BTN_REMOVE_ADS");
		lblShareRec.text = TextData.instance.GetText("BTN_SHARE");

		FacebookManager.Log("CLEAR_STAGE_" + _stageNum.ToString() + "_GRADE" + PlayerInfo.lastPlayGrade.ToString());
		AdBrixManager.SendLog("stage_" + _stageNum.ToString(), false);

		btnDuplicate.gameObject.SetActive(false);
	}

	public override void DoBeforeShow()
	{
		labelGold.text = "+" + PlayerInfo.clearGold.ToString();
		// The gold is credited once. It is copied to _clearGold for the duplicate reward, then
		// PlayerInfo.clearGold is zeroed, so a second show displays "+0" and adds nothing.
		StandaloneManager.instance.AddGold(PlayerInfo.clearGold);
		_clearGold = PlayerInfo.clearGold;
		
		PlayerInfo.clearGold = 0;

		// Assigning with = replaces earlier handlers, so repeated shows do not stack them.
		UIEventListener.Get (btnShare.gameObject).onClick = OnClickShare;
		UIEventListener.Get (btnClose.gameObject).onClick = OnBtnClose;
		UIEventListener.Get (btnDuplicate.gameObject).onClick = OnBtnDuplicate;
		UIEventListener.Get (btnRemoveAds.gameObject).onClick = OnBtnRemoveAds;
		UIEventListener.Get (btnShareRec.gameObject).onClick = OnClickShareRec;

		bool bPopup = false;

		// The review prompt appears only on stages 7, 30, 60, 90 and 120. isFirstClear is cleared
		// on any stage once this check passes. bPopup then skips the non-reward ad check so the
		// two don't open together.
		if (GAME_DATA.isFirstClear && !StandaloneManager.instance.IsReviewed()) {
			GAME_DATA.isFirstClear = false;

			switch (stageNum) {
			case 7:
				UISystemPopup.OpenPopup(TextData.instance.GetText("POPUP_CLEAR_7"), GoReview, OnClickReviewNo);
				bPopup = true;
				break;
			case 30:
				UISystemPopup.OpenPopup(TextData.instance.GetText("POPUP_CLEAR_30"), GoReview, OnClickReviewNo);
				bPopup = true;
				break;
			case 60:
				UISystemPopup.OpenPopup(TextData.instance.GetText("POPUP_CLEAR_60"), GoReview, OnClickReviewNo);
				bPopup = true;
				break;
			case 90:
				UISystemPopup.OpenPopup(TextData.instance.GetText("POPUP_CLEAR_90"), GoReview, OnClickReviewNo);
				bPopup = true;
				break;
			case 120:
				UISystemPopup.OpenPopup(TextData.instance.GetText("POPUP_CLEAR_120"), GoReview, OnClickReviewNo);
				bPopup = true;
				break;
			}
		}

		showingAdButton = null;

		// Below grade 5, the remove-ads button shows only if ads are not removed and
		// IsAdNonRewardCondition agrees. At grade 5 and above, the duplicate button shows instead,
		// enabled only when an ad is ready. showingAdButton records which one is visible for the
		// layout below.
		if (PlayerInfo.lastPlayGrade < 5) {
			if (StandaloneManager.instance != null && !StandaloneManager.instance.IsRemovedAds()) {
				if (StandaloneManager.instance.IsAdNonRewardCondition(stageNum, PlayerInfo.lastPlayGrade))	{
					btnRemoveAds.gameObject.SetActive(true);
					showingAdButton = btnRemoveAds;
				}
				else {
					btnRemoveAds.gameObject.SetActive(false);
				}
			}
			else {
				btnRemoveAds.gameObject.SetActive(false);
			}

			btnDuplicate.gameObject.SetActive(false);

			if (StandaloneManager.instance != null && !StandaloneManager.instance.IsRemovedAds()) {
				if (!bPopup) {
					StandaloneManager.instance.CheckAdNonReward(PlayerInfo.stageNumber, PlayerInfo.lastPlayGrade);
				}
			}
		}
		else {
			btnDuplicate.gameObject.SetActive(true);
			btnRemoveAds.gameObject.SetActive(false);
			showingAdButton = btnDuplicate;

			btnDuplicate.isEnabled = StandaloneManager.instance.IsAdsReady();
		}

		// The recording share button needs both a finished recording and a passing record check.
		if (StandaloneManager.instance.IsRecordingFinished() && StandaloneManager.instance.IsRecordCheck()) {
			btnShareRec.gameObject.SetActive(true);
			btnShareRec.isEnabled = true;
		}
		else {
			btnShareRec.gameObject.SetActive(false);
		}
		
		// With both the share-recording button and an ad button visible, the background widens to
		// 785, close moves to x 378 and the row is centred. Otherwise the width is 610 and close
		// sits at 286. The row then shifts to +122 with only the share-recording button, -122 with
		// only the ad button, and 0 with neither.
		if (btnShareRec.gameObject.activeSelf && showingAdButton != null) {
			_posVec = btnClose.transform.localPosition;
			_posVec.x = 378f;
			
			btnClose.transform.localPosition = _posVec;
			
			sprBack.width = 785;

			_posVec = pnlButtons.transform.localPosition;
			_posVec.x = 0f;
			
			pnlButtons.transform.localPosition = _posVec;
		} else {
			_posVec = btnClose.transform.localPosition;
			_posVec.x = 286f;
			
			btnClose.transform.localPosition = _posVec;
			
			sprBack.width = 610;

			if (btnShareRec.gameObject.activeSelf && showingAdButton == null) {
				_posVec = pnlButtons.transform.localPosition;
				_posVec.x = 122f;
				
				pnlButtons.transform.localPosition = _posVec;
			} else if(!btnShareRec.gameObject.activeSelf && showingAdButton != null) {
				_posVec = pnlButtons.transform.localPosition;
				_posVec.x = -122f;
				
				pnlButtons.transform.localPosition = _posVec;
			} else {
				_posVec = pnlButtons.transform.localPosition;
				_posVec.x = 0f;
				
				pnlButtons.transform.localPosition = _posVec;
			}
		}

		// 애니 캐릭
		if (charAni == null) {
			string sCoId = GAME_DATA.GetCostume(GAME_DATA.gameOptions["USING_CHAR"]);
			charAni = ResourceManager.GetCharacterAnimation(GAME_DATA.gameOptions["USING_CHAR"], sCoId);
			
			// Rating 5 plays win2, 4 plays win1 and anything lower plays win0.
			if (GAME_DATA.getStageRating(stageNum) == 5) {
				charAni.SetAnimation(0, "win2", true);
			} else if (GAME_DATA.getStageRating(stageNum) == 4) {
				charAni.SetAnimation(0, "win1", true);
			} else {
				charAni.SetAnimation(0, "win0", true);
			}
			
			charAni.SetTimeScale(1f);
			charAni.gameObject.transform.parent = gameObject.transform;
			charAni.gameObject.transform.localPosition = new Vector3(0, -70, 0);
			charAni.gameObject.transform.localScale = Vector3.one * 70;
			charAni.skelAni.renderer.sortingOrder = 1;
			charAni.skelAni.renderer.material.renderQueue = 3000;
			charAni.skelAni.gameObject.layer = currentLayer;
		}

		// The area is 1-based and taken from lastStage. If MAX_SLOT_PER_WORLD were 30, stage 30
		// gives 29/30+1 = 1 and stage 31 gives 30/30+1 = 2.
		int _area = ((GAME_DATA.lastStage - 1) / GAME_DATA.MAX_SLOT_PER_WORLD) + 1;

		// The two flags are checked independently, so one show can grant both 10000 and 1000 gold.
		// Each flag is reset, so each bonus is paid once.
		if (GAME_DATA.isAreaPerfectClear) {
			GAME_DATA.isAreaPerfectClear = false;
			UISystemPopup.OpenPopup(TextData.instance.GetText("POPUP_ACT_CLEAR_PERFECT", _area));
			StandaloneManager.instance.AddGold(10000);
		}
			if (GAME_DATA.isAreaClear) {
				GAME_DATA.isAreaClear = false;
				UISystemPopup.OpenPopup(TextData.instance.GetText("POPUP_ACT_CLEAR", _area));
				StandaloneManager.instance.AddGold(1000);
			}


		// Refreshed after every gold change above, so the fixed UI shows the new totals.
		StageSelectSceneManager.instance.fixedUIManager.Refresh();

			StartCoroutine(PopupSound());

		StartCoroutine(StarAni());

		StandaloneManager.instance.SendScoreBoard(_area);
	}

	/// <summary>
	/// Runs from DoAfterHide. Entries whose STAGE equals this stage unlock on clearing it. Entries
	/// without a matching STAGE but with STAR unlock once the total stars reach it; for example,
	/// STAR "40" with 42 stars qualifies. A STAR of "0" or an unparsable value gives 0 and is
	/// skipped. The first costume not yet selectable is bought and previewed, then the loop stops,
	/// so at most one unlocks per close.
	/// </summary>
	void CheckStageUnlockRewards() {
		var dic = StandaloneManager.instance.GetCostumeInfoDic();
		foreach (string key in dic.Keys) {
			if (dic[key].ContainsKey("STAGE") && dic[key]["STAGE"] == stageNum.ToString()) {
				if (!StandaloneManager.instance.IsSelectableCostume(key)) {
					StandaloneManager.instance.BuyCostume(key);

					SubPanelCharacterPreview.GetInstace().Init(key, true);
					SubPanelCharacterPreview.GetInstace().ShowPanel();

					UIAudioManager.PlaySound(UIAudioManager.SOUND.STAGE_CLEAR_3);
					StandaloneManager.instance.CheckAchievements();

					break;
				}
			}
			else if (dic[key].ContainsKey("STAR")) {
				int iStar = 0;

				int.TryParse(dic[key]["STAR"], out iStar);

				if (iStar > 0 && iStar <= GAME_DATA.getTotalStar() && !StandaloneManager.instance.IsSelectableCostume(key)) {
					StandaloneManager.instance.BuyCostume(key);

					SubPanelCharacterPreview.GetInstace().Init(key, true);
					SubPanelCharacterPreview.GetInstace().ShowPanel();

					UIAudioManager.PlaySound(UIAudioManager.SOUND.STAGE_CLEAR_3);
					StandaloneManager.instance.CheckAchievements();

					break;
				}
			}
		}
	}

	void GoReview() {
		StandaloneManager.GoReview();

		AdBrixManager.SendLog("review_yes_st" + stageNum.ToString(), false);
	}

	void OnClickReviewNo() {
		AdBrixManager.SendLog("review_no_st" + stageNum.ToString(), false);
	}

	IEnumerator PopupSound() {
		// The clear sound waits 1.5 seconds, then plays by rating: 5, 4, or anything lower.
		yield return new WaitForSeconds(1.5f);

		if (GAME_DATA.getStageRating(stageNum) == 5) {
			UIAudioManager.PlaySound(UIAudioManager.SOUND.STAGE_CLEAR_5);
		} else if (GAME_DATA.getStageRating(stageNum) == 4) {
			UIAudioManager.PlaySound(UIAudioManager.SOUND.STAGE_CLEAR_4);
		} else {
			UIAudioManager.PlaySound(UIAudioManager.SOUND.STAGE_CLEAR_3);
		}
	}

	private void OnClickShare(GameObject go_p) {
		// ReadPixels copies from the active render texture, so shareTexture is made active
		// first and the previous one restored after.
		RenderTexture previousActive = RenderTexture.active;
		RenderTexture.active = shareTexture;

		// The copy covers the whole render texture in RGB24. Apply commits the read pixels before
		// the share call, and the texture is destroyed right after it.
		Texture2D imgPost = new Texture2D(shareTexture.width, shareTexture.height, TextureFormat.RGB24, false);
		imgPost.ReadPixels(new Rect(0, 0, shareTexture.width, shareTexture.height), 0, 0);
		imgPost.Apply();

		AndroidSocialGate.StartShareIntent( string.Empty, TextData.instance.GetText("TEXT_SHARE_STAGE"), imgPost, string.Empty );
		RenderTexture.active = previousActive;
		Destroy(imgPost);

		AdBrixManager.SendLog ("share_st" + stageNum.ToString (), false);
	}

	private void OnClickShareRec(GameObject go) {
		// After a replay-kit session the button is hidden, and the recording is shared either way.
		if (StandaloneManager.instance.IsUsedReaplyKit()) {
			btnShareRec.gameObject.SetActive(false);
		}
		StandaloneManager.instance.ShareRecord (stageNum, PlayerInfo.lastPlayGrade);
	}

	public override void DoAfterHide(){
		// Only the share and close handlers are removed; the others are replaced by assignment on
		// the next DoBeforeShow.
		UIEventListener.Get (btnShare.gameObject).onClick -= OnClickShare;
		UIEventListener.Get (btnClose.gameObject).onClick -= OnBtnClose;

		if (charAni != null){
			Destroy(charAni.transform.GetComponentInChildren<CharacterAnimation>().gameObject);
			charAni = null;
		}

		// The unlock check runs after the panel is hidden, so any costume preview opens once this
		// panel is gone.
		CheckStageUnlockRewards ();
	}
	
	public void RetryThisStage(GameObject go)
	{
		// Each button records its choice on the scene manager before NextStep reads it.
		StageSelectSceneManager.instance.PanelStageClearOption = "RETRY";
		NextStep();
	}
	
	public void TryNextStage(GameObject go)
	{
		StageSelectSceneManager.instance.PanelStageClearOption = "NEXTSTAGE";
		NextStep();
	}

	private void OnBtnClose(GameObject go) {
		StageSelectSceneManager.instance.PanelStageClearOption = "CLOSE";
		NextStep ();
	}

	private void OnBtnDuplicate(GameObject go) {
		// The doubled reward uses the _clearGold saved when the panel was shown, since
		// PlayerInfo.clearGold is already zero. Disabling the button limits it to one request per
		// show.
		StandaloneManager.instance.StartAdReward (StandaloneManager.AD_REWARD.GOLD, _clearGold);
		
		btnDuplicate.isEnabled = false;

		AdBrixManager.SendLogWithParam("ad04_count", GAME_DATA.lastStage.ToString());
		AdBrixManager.SendLog("ad04_stage" + GAME_DATA.lastStage.ToString(), false);
	}

	private void OnBtnRemoveAds(GameObject go) {
		StandaloneManager.instance.IAP ("wa_adremove");
	}
	
	private void NextStep(){
		// A new stage score takes precedence over the chosen option and opens SubPanelStageClear1.
		// RETRY restarts lastStage. NEXTSTAGE past MAX_STAGE shows a popup and returns, leaving
		// this panel open. Every other path, including CLOSE, falls through to hide and destroy.
		if (GAME_DATA.isNewStageScore())
		{
			SubPanelStageClear1.GetInstace().Init(stageNum);
			SubPanelStageClear1.GetInstace().boastType = "NEW_STAGERECORD";
			SubPanelStageClear1.GetInstace().ShowPanel();
		}
		else if (StageSelectSceneManager.instance.PanelStageClearOption == "RETRY")
		{
			StandaloneManager.instance.StartStage(GAME_DATA.lastStage);
		}
		else if (StageSelectSceneManager.instance.PanelStageClearOption == "NEXTSTAGE")
		{
			int _stageNumNext = GAME_DATA.lastStage + 1;
			
			if (_stageNumNext > GAME_DATA.MAX_STAGE)
			{
				UISystemPopup.OpenPopup(TextData.instance.GetText("WORLDMAP"));
				return;
			}
		}
		
		HidePanel();
		// After Destroy, the static instance compares equal to null under Unity's object equality,
		// so GetInstace builds a new panel next time.
		Destroy(gameObject);
	}

	IEnumerator StarAni() {
		// All stars are hidden first. Then the code polls every 0.1 seconds while a load is
		// running, and reveals lastPlayGrade stars one every 0.2 seconds.
		if (PlayerInfo.lastPlayGrade < GAME_DATA.MAX_STAR_PER_STAGE) {
			labelText.text = TextData.instance.GetText("STAGE_COMPLETE_ADVICE");
		}
		else {
			labelText.text = string.Empty;
		}

		for (int i=0; i<GAME_DATA.MAX_STAR_PER_STAGE; i++)	{
			stars[i].SetActive(false);
		}
		// 로딩 대기..
		while (UILoadingProgressGameStart.IsNowLoading()) {
			yield return new WaitForSeconds(0.1f);
		}

		for (int i=0; i<PlayerInfo.lastPlayGrade; i++)	{
			stars[i].SetActive(true);
			
			SkeletonAnimation _star = stars[i].transform.GetComponent<SkeletonAnimation>();
			_star.renderer.sortingOrder = 1;
			_star.renderer.material.renderQueue = 3000;
			_star.gameObject.layer = currentLayer;
			_star.state.SetAnimation(0, "idle", false);

			// Scales are symmetric over five slots: outer 0.8, inner 0.9, middle 1.0.
			if (i == 0 || i == 4) {
				_star.transform.localScale = Vector3.one * 0.8f;
			} else if (i == 1 || i == 3) {
				_star.transform.localScale = Vector3.one * 0.9f;
			} else if (i == 2) {
				_star.transform.localScale = Vector3.one * 1f;
			}

			yield return new WaitForSeconds(0.2f);
		}

		yield return new WaitForSeconds(3);
	}

	public void RefreshRemoveAdsBtn() {
		// This disables the button rather than hiding it, and only when it is visible and ads are
		// now removed.
		if (StandaloneManager.instance != null && btnRemoveAds.gameObject.activeSelf && StandaloneManager.instance.IsRemovedAds()) {
			btnRemoveAds.isEnabled = false;
		}
	}
}
