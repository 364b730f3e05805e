/*
 * A single long-lived MonoBehaviour that ties the game to rewarded and interstitial ads, Google
 * Play achievements and leaderboards, in-app billing, local notifications and an HTTP log
 * endpoint. It also keeps the player's progress (gold, owned costumes, per-stage ratings, head
 * stage, play count) in ObscuredPrefs and mirrors it into GAME_DATA. Awake publishes the static
 * instance and keeps the object across scenes. Start then starts the SDKs, the remote config
 * download and the store connection. Other code must call SetInitDatas before any progress method,
 * because stageRatings and costumes stay empty until then. Rewarded-ad callbacks from every
 * network meet in DoAdReward, and a played stage goes StartStage, then Finish, then ClearStage,
 * then SetStageInfo.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

using Facebook.MiniJSON;

using SA.Common.Pattern;

/// <summary>
/// Start registers the name StandaloneManager with AppLovin as its listener.
/// onAppLovinEventReceived has no caller inside this class, so it is reached from outside through
/// that name.
/// </summary>
public class StandaloneManager : MonoBehaviour
{
	/// <summary>
	/// Chooses what DoAdReward pays once a rewarded ad completes; StartAdReward stores the choice
	/// in adReward before showing the ad.
	/// </summary>
	public enum AD_REWARD
	{
		GOLD,
		CONTINUE,
	}

	/// <summary>
	/// Picks the remote config address in LoadDralatroAdvUrlProcess, the version suffix in
	/// GetVersion and the reminder delays in SetAllPushes, where ALPHA and BETA use delays of
	/// seconds instead of days.
	/// </summary>
	public enum TARGET
	{
		ALPHA,
		BETA,
		REAL,
	}

	public const string UNITYADS_GAME_ID = "YOUR_UNITYADS_GAME_ID";
	public const string UNITYADS_VIDEO_ZONE_ID = "video";
	public const string UNITYADS_REWARD_ZONE_ID = "rewardedVideo";

	public const string ADCOLONY_APP_ID = "YOUR_ADCOLONY_APP_ID";
	public const string ADCOLONY_VIDEO_ZONE_ID = "";
	public const string ADCOLONY_REWARD_ZONE_ID = "YOUR_ADCOLONY_REWARD_ZONE_ID";

	/// <summary>
	/// Store SKUs compared with purchase.SKU in OnPurchaseFlowFinishedAction; the gold granted for
	/// each pack is written there as a literal, not read from these strings.
	/// </summary>
	public const string IAP_SMALL_PACK = "wa_gold_10000";
	public const string IAP_BIG_PACK = "wa_gold_120000";
	public const string IAP_REMOVE_ADS = "wa_adremove";

	/// <summary>
	/// Leaderboard ids used by SendScoreBoard, one per act plus an overall board; they also appear
	/// as values in ids.
	/// </summary>
	public const string SCORE_BOARD_ID = "leaderboard_world_ranking";
	public const string SCORE_BOARD_ID_WORLD1 = "leaderboard_act_1_ranking";
	public const string SCORE_BOARD_ID_WORLD2 = "leaderboard_act_2_ranking";
	public const string SCORE_BOARD_ID_WORLD3 = "leaderboard_act_3_ranking";
	public const string SCORE_BOARD_ID_WORLD4 = "leaderboard_act_4_ranking";
	public const string SCORE_BOARD_ID_WORLD5 = "leaderboard_act_5_ranking";

	/// <summary>
	/// Fixed gold paid by DoAdReward when StartAdReward was given no doubled amount.
	/// </summary>
	public const int AD_REWARD_GOLD = 300;
	public const int OPENING_STAGE_REWARD_GOLD = 1000;

	/// <summary>
	/// Remote config text fetched by LoadDralatroAdvUrlProcess; ALPHA and BETA read the same
	/// address.
	/// </summary>
	private const string DRALATRO_URL_ALPHA = "https://dev.studio.example/common/windadv/adv_aos.txt";
	private const string DRALATRO_URL_BETA = "https://dev.studio.example/common/windadv/adv_aos.txt";
	private const string DRALATRO_URL_REAL = "http://cdn.publisher.example/adv_aos.txt";
	/// <summary>
	/// While true, ShowDralatroAdv shows nothing, whatever the other conditions are.
	/// </summary>
	public static bool isDralatroAdvLock;

	/// <summary>
	/// Maps Google Play ids to readable names; CheckAchievementProcess switches on the names.
	/// StartStorePlatform fills it with Dictionary.Add, which throws on a repeated key, so it must
	/// run only once per instance; Start is its only caller.
	/// </summary>
	Dictionary<string,string> ids = new Dictionary<string, string>();

	public static StandaloneManager instance;
  
	/// <summary>
	/// Fallback returned by GetFontThisLanguage when the language has no mapped font or the mapped
	/// font fails to load.
	/// </summary>
	public Font baseFont;
	public bool isBetaPurchableBuild;

	/// <summary>
	/// Cached font for the current language; GetFontThisLanguage destroys it when the language maps
	/// to a different font name.
	/// </summary>
	Font selectedFont;
	string selectedFontName;

	/// <summary>
	/// Shared by every Unity Ads show; its resultCallback is set in Start only when
	/// Advertisement.isSupported.
	/// </summary>
	private ShowOptions _showOptions = new ShowOptions();

	/// <summary>
	/// Public so it can be set on the component; MSG_ChangeTarget can replace it at run time.
	/// </summary>
	public TARGET target;
	public string version;

	/// <summary>
	/// Stays empty until ActionAdvertisingIdLoaded succeeds, so log records sent before then carry
	/// an empty ADID.
	/// </summary>
	string adid = string.Empty;
	
	/// <summary>
	/// Replaced as a whole from the [OPT] line of the remote config. Keys are language codes or
	/// DEFAULT, and values are digit strings read by StartAdReward.
	/// </summary>
	Dictionary<string, string> adsPriorityDic = new Dictionary<string, string>();

	string dralatroAdvImg = string.Empty;
	string dralatroAdvLink = string.Empty;
	/// <summary>
	/// Cooldown in seconds between image popups; zero or less disables the popup.
	/// </summary>
	float dralatroAdvSec = 0f;
	/// <summary>
	/// Earliest Time.realtimeSinceStartup at which ShowDralatroAdv may open the next popup; 0
	/// allows it at once.
	/// </summary>
	float limitSec = 0;

	AD_REWARD adReward;

	/// <summary>
	/// Highest 1-based stage the player may open; it is persisted under HEAD_STAGE and kept equal
	/// to GAME_DATA.headStage by SetHeadStage.
	/// </summary>
	ObscuredInt headStage = 1;
	/// <summary>
	/// Passed on every call to GAME_DATA.setLockInfoAndRateAndExtraStageData, and assigned to
	/// GAME_DATA.headStageInfo by Finish for story stages.
	/// </summary>
	Dictionary<string,string> headStageInfo = new Dictionary<string, string>();

	ObscuredInt gold = 0;
	/// <summary>
	/// Code of the selected costume, persisted under COSTUME.
	/// </summary>
	string costume = string.Empty;

	/// <summary>
	/// Built lazily by GetCostumeInfoDic from the CSTM price group and never rebuilt once set.
	/// </summary>
	public Dictionary<string, Dictionary<string, string>> costumeInfos;

	/// <summary>
	/// Costume code mapped to owned. Only keys added by SetInitDatas or BuyCostume are known to
	/// SelectCostume and counted by GetHadCostumeNum.
	/// </summary>
	Dictionary<string,bool> costumes = new Dictionary<string, bool>();

	/// <summary>
	/// Persisted form of the ratings: one digit per stage, where character i is the grade of stage
	/// i+1. For example "310" means stage 1 grade 3, stage 2 grade 1 and stage 3 not cleared.
	/// </summary>
	string stageRating = string.Empty;
	/// <summary>
	/// Parsed copy of stageRating, which SetStageInfo keeps in step with it; it is indexed by stage
	/// number minus 1.
	/// </summary>
	List<ObscuredInt> stageRatings = new List<ObscuredInt>();

	ObscuredInt playCount = 0;
	ObscuredBool isReviewed = false;

	Dictionary<string,string> languageFontNames;

	/// <summary>
	/// Counts StartStage calls since the last interstitial shown by CheckAdNonReward.
	/// </summary>
	int adNonRewardCheckCounter = 0;
	/// <summary>
	/// Doubled gold awaiting the current rewarded ad; 0 means DoAdReward pays AD_REWARD_GOLD
	/// instead.
	/// </summary>
	int goldRewardArds = 0;
	
	bool _isReplayKit;
	bool _isRecordCheck;
	bool _isRecording;
	bool _isPaused;
	bool _isRecordingFinished;
	bool _isApplicationStartTiming = true;

	/// <summary>
	/// Scans SystemInfo.operatingSystem for the version-8 and then the version-9 markers; any other
	/// text, on any platform, is reported as 10. For example "iPhone OS 9.3" gives 9.
	/// </summary>
	public static int GetOsVersion() {
		Debug.Log("~~~IOS : " + SystemInfo.operatingSystem);
		string os = SystemInfo.operatingSystem;

		if(os.IndexOf("iPhone OS 8") > -1 || os.IndexOf("iOS 8") > -1) {
			Debug.Log("~~~ likes iOS8");
			return 8;
		}

		if(os.IndexOf("iPhone OS 9") > -1 || os.IndexOf("iOS 9") > -1) {
			Debug.Log("~~~ likes iOS 9");
			return 9;
		}

		Debug.Log("~~~ likes iOS 10");
		return 10;
	}
	
	/// <summary>
	/// Runs after Awake. It starts the remote config fetch, initializes Unity Ads, AdColony and
	/// AppLovin, hooks interstitials only when ads were not removed, and then connects the store
	/// platform.
	/// </summary>
	void Start()
	{
		adNonRewardCheckCounter = 0;
		
		dralatroAdvImg = string.Empty;
		dralatroAdvLink = string.Empty;
		// Stopping by name first keeps a single fetch running; MSG_ChangeTarget restarts it the
		// same way.
		StopCoroutine("LoadDralatroAdvUrlProcess");
		StartCoroutine("LoadDralatroAdvUrlProcess");

		// When Unity Ads is unsupported the callback is never attached, so OnAdShowResult can
		// never pay.
		if (Advertisement.isSupported)
		{
		  Advertisement.Initialize(UNITYADS_GAME_ID, false);
		  _showOptions.resultCallback = OnAdShowResult;
		}
		
		AdColony.Configure("version:1.0,store:google", ADCOLONY_APP_ID, ADCOLONY_REWARD_ZONE_ID);
		// AdColony reports rewarded-video results here, and OnV4VCResult pays through DoAdReward.
		AdColony.OnV4VCResult = OnV4VCResult;
		
		AppLovin.SetUnityAdListener("StandaloneManager");
		AppLovin.InitializeSdk();
		// Preloads one AppLovin rewarded ad; onAppLovinEventReceived loads the next one after each
		// reward.
		AppLovin.LoadRewardedInterstitial();

		// This check happens once per launch. A later remove-ads purchase stops interstitials
		// through IsAdNonRewardCondition, while these handlers stay attached.
		if(!IsRemovedAds()) {
			// Clears earlier subscribers so the handlers below are not attached twice.
			UM_AdManager.ResetActions();
			UM_AdManager.OnInterstitialLoaded += HandleOnInterstitialLoaded;
			UM_AdManager.OnInterstitialLoadFail += HandleOnInterstitialLoadFail;
			UM_AdManager.OnInterstitialClosed += HandleOnInterstitialClosed;
			UM_AdManager.Init();
			
			// The first load goes through the delayed coroutine; after that, closing or failing an
			// interstitial triggers the next load.
			LoadNewAdmobInterstitial();
		}
		
		StartStorePlatform();
	}

	/// <summary>
	/// Fills ids, asks for the advertising id, connects game services and connects billing if it is
	/// not connected yet. Each handler is subscribed before its Connect call so the result cannot
	/// be missed.
	/// </summary>
	private void StartStorePlatform(){
		ids.Add("CgkI0fCTvtIFEAIQAQ","achievement_start_your_adventure");
		ids.Add("CgkI0fCTvtIFEAIQAg","achievement_clear_act1");
		ids.Add("CgkI0fCTvtIFEAIQAw","achievement_clear_act2");
		ids.Add("CgkI0fCTvtIFEAIQBA","achievement_clear_act3");
		ids.Add("CgkI0fCTvtIFEAIQBQ","achievement_clear_act4");
		ids.Add("CgkI0fCTvtIFEAIQBg","achievement_clear_act5");
		ids.Add("CgkI0fCTvtIFEAIQBw","achievement_50_stars");
		ids.Add("CgkI0fCTvtIFEAIQCA","achievement_100_stars");
		ids.Add("CgkI0fCTvtIFEAIQCQ","achievement_300_stars");
		ids.Add("CgkI0fCTvtIFEAIQCg","achievement_500_stars");
		ids.Add("CgkI0fCTvtIFEAIQCw","achievement_750_stars");
		ids.Add("CgkI0fCTvtIFEAIQDA","achievement_3_characters");
		ids.Add("CgkI0fCTvtIFEAIQDQ","achievement_7_characters");
		ids.Add("CgkI0fCTvtIFEAIQDg","achievement_15_characters");
		ids.Add("CgkI0fCTvtIFEAIQDw","achievement_clear_act1_with_5_stars");
		ids.Add("CgkI0fCTvtIFEAIQEA","achievement_clear_act2_with_5_stars");
		ids.Add("CgkI0fCTvtIFEAIQEQ","achievement_clear_act3_with_5_stars");
		ids.Add("CgkI0fCTvtIFEAIQEg","achievement_clear_act4_with_5_stars");
		ids.Add("CgkI0fCTvtIFEAIQEw","achievement_clear_act5_with_5_stars");
		ids.Add("CgkI0fCTvtIFEAIQFA","achievement_clear_all_act_with_5_stars");

		
		// Leaderboard entries are stored too, but CheckAchievementProcess only looks up
		// achievement ids.
		ids.Add("CgkI0fCTvtIFEAIQFQ",SCORE_BOARD_ID);
		ids.Add("CgkI0fCTvtIFEAIQFg",SCORE_BOARD_ID_WORLD1);
		ids.Add("CgkI0fCTvtIFEAIQFw",SCORE_BOARD_ID_WORLD2);
		ids.Add("CgkI0fCTvtIFEAIQGA",SCORE_BOARD_ID_WORLD3);
		ids.Add("CgkI0fCTvtIFEAIQGQ",SCORE_BOARD_ID_WORLD4);
		ids.Add("CgkI0fCTvtIFEAIQGg",SCORE_BOARD_ID_WORLD5);
		
		// One-shot handler: ActionAdvertisingIdLoaded unsubscribes itself when it runs.
		GooglePlayUtils.ActionAdvertisingIdLoaded += ActionAdvertisingIdLoaded;
		Singleton<GooglePlayUtils>.instance.GetAdvertisingId();
		
		UM_GameServiceManager.OnPlayerConnected += OnPlayerConnected;
		UM_GameServiceManager.OnPlayerDisconnected += OnPlayerDisconnected;
		Singleton<UM_GameServiceManager>.instance.Connect();
		
		// The purchase and connect handlers are attached only on this path, so if billing is
		// already connected they are not attached here.
		if(!UM_InAppPurchaseManager.Client.IsConnected) {
			UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
			UM_InAppPurchaseManager.Client.OnServiceConnected += OnBillingConnectFinishedAction;
			UM_InAppPurchaseManager.Client.Connect();
		}
	}

	void OnPlayerConnected() {
		Debug.Log("Google Game Service connected");
	}
	
	void OnPlayerDisconnected() {
		Debug.Log("Google Game Service disconnected");
	}
	
	/// <summary>
	/// On a successful connection, ownership of IAP_REMOVE_ADS restores the remove-ads flag; gold
	/// packs are not restored here.
	/// </summary>
	void OnBillingConnectFinishedAction(UM_BillingConnectionResult result) {
		
		if(result.isSuccess) {
			Debug.Log("IAP Connected");
			
			if(UM_InAppPurchaseManager.Client.IsProductPurchased(IAP_REMOVE_ADS)) {
				SetRemoveAds();
			}
		} else {
			Debug.Log("IAP Failed to connect");
		}
	}
	
	/// <summary>
	/// Hides the loading overlay whatever the outcome. On success it sends the payment log, grants
	/// by SKU, records analytics and refreshes whichever panels exist. An unknown SKU grants
	/// nothing but is still logged and refreshed.
	/// </summary>
	void OnPurchaseFlowFinishedAction(UM_PurchaseResult result) {

		UILoadingProgress.SetActive(false);
		if(result.isSuccess) {

			GooglePurchaseTemplate purchase = result.Google_PurchaseInfo;

			// Without Google purchase info nothing is granted or logged.
			if(purchase == null) {
				Debug.Log("google purchase templete is null");
			} else {
				SendDralatroLogPayment(purchase.SKU);
				if(purchase.SKU == IAP_SMALL_PACK) {
					instance.AddGold(10000);


				} else if(purchase.SKU == IAP_BIG_PACK) {
					instance.AddGold(120000);


				} else if(purchase.SKU == IAP_REMOVE_ADS) {
					instance.SetRemoveAds();
				}
				
				PurchaseLog(purchase.SKU);
				
				// Each panel exists only in its own scene, so every one is null-checked before
				// refreshing.
				if(StageSelectSceneManager.instance != null) {
					StageSelectSceneManager.instance.fixedUIManager.Refresh();
				}
				if(SubPanelShop.instance != null) {
					SubPanelShop.instance.refreshGoldRuby();
					SubPanelShop.instance.RefreshButtons();
				}

				if(SubPanelStageSuccess.instance != null && SubPanelStageSuccess.instance.gameObject.activeSelf) {
					SubPanelStageSuccess.instance.RefreshRemoveAdsBtn();
				}
			}
		} else {
			Debug.Log("Product " + result.product.id + " purchase Failed");
		}
	}

	/// <summary>
	/// Removing before adding keeps exactly one subscription however often this is called.
	/// </summary>
	public void CheckAchievements() {
		GooglePlayManager.ActionAchievementsLoaded -= OnAchivmentsLoaded;
		GooglePlayManager.ActionAchievementsLoaded += OnAchivmentsLoaded;

		Singleton<GooglePlayManager>.Instance.LoadAchievements ();
	}

	void OnAchivmentsLoaded(GooglePlayResult result) {

		if(result.IsSucceeded) {
			// Restarting by name prevents two unlock passes from running at once when loads
			// overlap.
			StopCoroutine("CheckAchievementProcess");
			StartCoroutine("CheckAchievementProcess");
		}
	}

	/// <summary>
	/// Walks the loaded achievements and tests only REVEALED ones against saved progress, unlocking
	/// each whose condition holds. It waits one second after every unlock to space the requests.
	/// ids[achievement.Id] throws KeyNotFoundException for an id not added in StartStorePlatform,
	/// so every revealed id must be listed there.
	/// </summary>
	IEnumerator CheckAchievementProcess() {
		
		if(Singleton<GooglePlayManager>.Instance != null && Singleton<GooglePlayManager>.Instance.Achievements != null) {
			for(int i=0; i<Singleton<GooglePlayManager>.Instance.Achievements.Count; i++) {
				GPAchievement achievement = Singleton<GooglePlayManager>.Instance.Achievements[i];
				
				if(achievement != null) {
					if(achievement.State == GPAchievementState.STATE_REVEALED) {
						bool isCleared = false;
						switch(ids[achievement.Id]) {
						case "achievement_start_your_adventure":
							if(instance.IsOpeningStageCleared()) isCleared = true;
							break;
						case "achievement_clear_act1":
							// Each act ends at a multiple of 30, so act n counts as cleared when
							// stage 30·n has a rating; act 3 checks stage 90.
							if(instance.IsCleardStage(30)) isCleared = true;
							break;
						case "achievement_clear_act2":
							if(instance.IsCleardStage(60)) isCleared = true;
							break;
						case "achievement_clear_act3":
							if(instance.IsCleardStage(90)) isCleared = true;
							break;
						case "achievement_clear_act4":
							if(instance.IsCleardStage(120)) isCleared = true;
							break;
						case "achievement_clear_act5":
							if(instance.IsCleardStage(150)) isCleared = true;
							break;
						case "achievement_50_stars":
							if(GAME_DATA.getTotalStar() >= 50) isCleared = true;
							break;
						case "achievement_100_stars":
							if(GAME_DATA.getTotalStar() >= 100) isCleared = true;
							break;
						case "achievement_300_stars":
							if(GAME_DATA.getTotalStar() >= 300) isCleared = true;
							break;
						case "achievement_500_stars":
							if(GAME_DATA.getTotalStar() >= 500) isCleared = true;
							break;
						case "achievement_750_stars":
							if(GAME_DATA.getTotalStar() >= 750) isCleared = true;
							break;
						case "achievement_3_characters":
							if(GetHadCostumeNum() >= 3) isCleared = true;
							break;
						case "achievement_7_characters":
							if(GetHadCostumeNum() >= 7) isCleared = true;
							break;
						case "achievement_15_characters":
							if(GetHadCostumeNum() >= 15) isCleared = true;
							break;
						case "achievement_clear_act1_with_5_stars":
							// An act is perfect when its star total equals slots per world times
							// max stars per stage; world indices here are 0-based, so act 1 is
							// world 0.
							if(GAME_DATA.getTotalStarInWorld(0) == GAME_DATA.MAX_SLOT_PER_WORLD*GAME_DATA.MAX_STAR_PER_STAGE) isCleared = true;
							break;
						case "achievement_clear_act2_with_5_stars":
							if(GAME_DATA.getTotalStarInWorld(1) == GAME_DATA.MAX_SLOT_PER_WORLD*GAME_DATA.MAX_STAR_PER_STAGE) isCleared = true;
							break;
						case "achievement_clear_act3_with_5_stars":
							if(GAME_DATA.getTotalStarInWorld(2) == GAME_DATA.MAX_SLOT_PER_WORLD*GAME_DATA.MAX_STAR_PER_STAGE) isCleared = true;
							break;
						case "achievement_clear_act4_with_5_stars":
							if(GAME_DATA.getTotalStarInWorld(3) == GAME_DATA.MAX_SLOT_PER_WORLD*GAME_DATA.MAX_STAR_PER_STAGE) isCleared = true;
							break;
						case "achievement_clear_act5_with_5_stars":
							if(GAME_DATA.getTotalStarInWorld(4) == GAME_DATA.MAX_SLOT_PER_WORLD*GAME_DATA.MAX_STAR_PER_STAGE) isCleared = true;
							break;
						case "achievement_clear_all_act_with_5_stars":
							// Every act is perfect when the overall star total equals
							// MAX_STAR_PER_STAGE times MAX_STAGE.
							if(GAME_DATA.getTotalStar() == GAME_DATA.MAX_STAR_PER_STAGE*GAME_DATA.MAX_STAGE) isCleared = true;
							break;
						}
						
						if(isCleared) {
							Debug.Log("Cleared : " + ids[achievement.Id]);
							
							Singleton<GooglePlayManager>.Instance.UnlockAchievementById(achievement.Id);
							yield return new WaitForSeconds(1f);
						}
					}
				}
			}
		}
		
		yield return null;
	}

	/// <summary>
	/// When billing is not connected this only reconnects; the purchase is not retried, so the
	/// player has to request it again.
	/// </summary>
	public void IAP(string code_p) {

		if(UM_InAppPurchaseManager.Client.IsConnected) {
			Debug.Log("UM_InAppPurchaseManager.Client.IsConnected");
			UM_InAppPurchaseManager.instance.Purchase(code_p);
		} else {

			UM_InAppPurchaseManager.Client.Connect();

		}
	}

	public void RestorePruchase(){
	}

	void ActionAdvertisingIdLoaded(GP_AdvertisingIdLoadResult res) {
	  
		// Unsubscribes first so the id is stored at most once per request.
		GooglePlayUtils.ActionAdvertisingIdLoaded -= ActionAdvertisingIdLoaded;
		if(res.IsSucceeded) {
			adid = res.id;
		} else {
			Debug.Log("Advertising Id failed to loaed");
		}

	}

	/// <summary>
	/// worldNum_p is 1-based and must lie between 1 and MAX_WORLD, otherwise nothing is sent. For
	/// example, 2 sends getTotalStarInWorld(1) to the act 2 board, and every valid call also sends
	/// the overall star total.
	/// </summary>
	public void SendScoreBoard(int worldNum_p) {
		if(worldNum_p < 1 || GAME_DATA.MAX_WORLD < worldNum_p) return;

		long scoreWorld = GAME_DATA.getTotalStarInWorld(worldNum_p-1);
		
		switch(worldNum_p) {
		case 1:
			Singleton<GooglePlayManager>.Instance.SubmitScore(SCORE_BOARD_ID_WORLD1, scoreWorld);
			break;
		case 2:
			Singleton<GooglePlayManager>.Instance.SubmitScore(SCORE_BOARD_ID_WORLD2, scoreWorld);
			break;
		case 3:
			Singleton<GooglePlayManager>.Instance.SubmitScore(SCORE_BOARD_ID_WORLD3, scoreWorld);
			break;
		case 4:
			Singleton<GooglePlayManager>.Instance.SubmitScore(SCORE_BOARD_ID_WORLD4, scoreWorld);
			break;
		case 5:
			Singleton<GooglePlayManager>.Instance.SubmitScore(SCORE_BOARD_ID_WORLD5, scoreWorld);
			break;
		}

		long scoreTotal = GAME_DATA.getTotalStar();
		Singleton<GooglePlayManager>.Instance.SubmitScore(SCORE_BOARD_ID, scoreTotal);
	}
	
	
	/// <summary>
	/// When not connected this only starts a connection; the achievements UI opens only on a later
	/// call.
	/// </summary>
	public void GoAchievement() {
		if(GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
			Singleton<UM_GameServiceManager>.instance.ShowAchievementsUI();
		} else {
			Singleton<UM_GameServiceManager>.instance.Connect();
		}
	}

	/// <summary>
	/// Same connect-first rule as GoAchievement, for the leaderboard UI.
	/// </summary>
	public void GoLeaderboard() {
		if(GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
			Singleton<UM_GameServiceManager>.instance.ShowLeaderBoardsUI();
		} else {
			Singleton<UM_GameServiceManager>.instance.Connect();
		}
	}

	/// <summary>
	/// Only a finished view pays; skipped or failed views give nothing.
	/// </summary>
	private void OnAdShowResult(ShowResult result_p)
	{
		if(result_p == ShowResult.Finished) {
			DoAdReward();
		}
	}

	private void OnV4VCResult(bool success_p, string name, int amount_p) 
	{
		if(success_p) {
			DoAdReward();
		}
	}

	/// <summary>
	/// Looks up the saved LANGUAGE, then DEFAULT, and otherwise returns "120", which gives
	/// AdColony, then AppLovin, then Unity Ads.
	/// </summary>
	private string GetAdsPriority() {

		if(adsPriorityDic.ContainsKey(ObscuredPrefs.GetString("LANGUAGE"))) {
			return adsPriorityDic[ObscuredPrefs.GetString("LANGUAGE")];
		} else if(adsPriorityDic.ContainsKey("DEFAULT")) { 
			return adsPriorityDic["DEFAULT"];
		}

		return "120";
	}

	/// <summary>
	/// True only when ads are not removed, the stage number is above 5 and the grade is 1 to 4.
	/// Stage 6 at grade 3 gives true; grade 0 or grade 5 gives false.
	/// </summary>
	public bool IsAdNonRewardCondition(int clearStageNum_p, int clearGrade_p) {

		if(!IsRemovedAds() && clearStageNum_p > 5 && clearGrade_p > 0 && clearGrade_p < 5) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// Resets the counter before showing; ShowAdMobFullScreen does nothing while UM_AdManager is
	/// not inited.
	/// </summary>
	public void CheckAdNonReward(int clearStageNum_p, int clearGrade_p) {

		if(IsAdNonRewardCondition(clearStageNum_p, clearGrade_p)) {
			Debug.Log("PLAY COUNT OVER 5");
			ResetAdNonRewardCounter();
			ShowAdMobFullScreen();
		}
	}

	public void PlusAdNonRewardCounter() {
		adNonRewardCheckCounter++;
	}

	public void ResetAdNonRewardCounter() {
		adNonRewardCheckCounter = 0;
	}


	public void StartAdNonReward()
	{
	}
 
	/// <summary>
	/// Stores the pending reward so the network callbacks know what to pay. It then asks each
	/// network whether it is ready and shows the first ready one in priority order. When none is
	/// ready the index stays -1, nothing is shown, and adReward and goldRewardArds keep their new
	/// values.
	/// </summary>
	public void StartAdReward(AD_REWARD reward_p, int goldReward_p = 0)
	{
		adReward = reward_p;
		goldRewardArds = goldReward_p;

		bool unityAdsIsReady = Advertisement.IsReady();
		bool adColonyIsReady = AdColony.IsV4VCAvailable(ADCOLONY_REWARD_ZONE_ID);
		bool appLovinIsReady = AppLovin.IsIncentInterstitialReady();
		
		int showingAdsIndex = -1;
		// Positions match the digits of the priority string: 0 Unity Ads, 1 AdColony, 2 AppLovin.
		bool[] isReady = new bool[]{unityAdsIsReady, adColonyIsReady, appLovinIsReady};
		
		string prio = GetAdsPriority();

		int[] ordering = new int[]{1, 2, 0}; //adcolony adlovin unityads
		// Only strings of three or more characters override the default, one digit per slot; each
		// digit must be 0 to 2 to index isReady. A non-digit makes TryParse write 0. For example
		// "021" tries Unity Ads, then AppLovin, then AdColony.
		if(prio.Length > 2) {
			int.TryParse(prio.Substring(0,1), out ordering[0]);
			int.TryParse(prio.Substring(1,1), out ordering[1]);
			int.TryParse(prio.Substring(2,1), out ordering[2]);
		}
		
		for(int i=0; i<ordering.Length; i++) {
			if(isReady[ordering[i]]) {
				showingAdsIndex = ordering[i];
				break;
			}
		}
		
		if(showingAdsIndex == 0) {
			// A request without a gold amount is logged as "main" and one with an amount as
			// "double", along with the network's letter.
			SendDralatroLogAds((goldReward_p == 0) ? "main" : "double" , "u");
		} else if(showingAdsIndex == 1) {
			SendDralatroLogAds((goldReward_p == 0) ? "main" : "double" , "a");
		} else if(showingAdsIndex == 2) {
			SendDralatroLogAds((goldReward_p == 0) ? "main" : "double" , "l");
		}

		if(showingAdsIndex == 0) {
			Advertisement.Show(UNITYADS_REWARD_ZONE_ID, _showOptions);
		} else if(showingAdsIndex == 1) {
			AdColony.ShowV4VC(false, ADCOLONY_REWARD_ZONE_ID);
		} else if(showingAdsIndex == 2) {
			AppLovin.ShowRewardedInterstitial();
		}
	}

	/// <summary>
	/// Meeting point for all three networks' success callbacks. GOLD pays the pending doubled
	/// amount with a popup, or the fixed amount with an animation. CONTINUE resumes the stage only
	/// while UIMainGame exists.
	/// </summary>
	private void DoAdReward() {
		
		switch (adReward)
		{
		case AD_REWARD.GOLD:
			
			FacebookManager.Log("REWARD_GOLD_BY_ADS");
			
			if(goldRewardArds > 0) {
				AddGold(goldRewardArds);
				UISystemPopup.OpenPopup(TextData.instance.GetText("POPUP_DUPLICATE_REWARD", goldRewardArds));
				// Cleared so a later plain gold ad pays AD_REWARD_GOLD instead of repeating the
				// doubled amount.
				goldRewardArds = 0;
				if(StageSelectSceneManager.instance != null) {
					StageSelectSceneManager.instance.fixedUIManager.Refresh();
				}
			} else {
				AddGold(AD_REWARD_GOLD);
				
				if(StageSelectSceneManager.instance != null) {
					StageSelectSceneManager.instance.fixedUIManager.AdRewardAnimation();
				}
			}
			
			if(SubPanelShop.instance != null) {
				SubPanelShop.instance.refreshGoldRuby();
			}
			
			break;
		case AD_REWARD.CONTINUE:
			
			if((UIMainGame.instance != null)) {
				
				UIMainGame.instance.popupContinue.DoContinueByAds();
				FacebookManager.Log("CONTINUE_STAGE_" + GAME_DATA.lastStage+ "_BY_ADS");
			}
			
			break;
		}
	}

	private void onAppLovinEventReceived(string ev) {
		
		Debug.Log ("onAppLovinEventReceived : " + ev);

		// Only an event whose text contains HIDDENREWARDED pays; the next rewarded ad is then
		// preloaded. Other events are only logged.
		if(ev.Contains ("HIDDENREWARDED")) {
			DoAdReward();
			
			AppLovin.LoadRewardedInterstitial ();
		}
	}

	void LoadNewAdmobInterstitial() {
		Debug.Log("LoadNewAdmobInterstitial()");
		// Restarting by name cancels a load that is still waiting, so at most one delayed load is
		// pending.
		StopCoroutine("LoadNewAdmobInterstitialProcess");
		StartCoroutine("LoadNewAdmobInterstitialProcess");
	}

	IEnumerator LoadNewAdmobInterstitialProcess() {
		// Every interstitial load waits 0.9 seconds before starting.
		yield return new WaitForSeconds(0.9f);


		Debug.Log("UM_AdManager.LoadInterstitialAd()");

		UM_AdManager.LoadInterstitialAd();


	}


	public void ShowAdMobFullScreen() {
		Debug.Log("ShowAdMobFullScreen : " + UM_AdManager.IsInited);
		if(UM_AdManager.IsInited) {
			
			Debug.Log("UM_AdManager.ShowInterstitialAd()");
			UM_AdManager.ShowInterstitialAd();
		}
	}

	/// <summary>
	/// Logs the view as type img with company g, then loads the next interstitial so one is ready
	/// for the next CheckAdNonReward.
	/// </summary>
	void HandleOnInterstitialClosed ()
	{
		Debug.Log("UM_AdManager.OnInterstitialClosed()");
		
		SendDralatroLogAds ("img", "g");
		LoadNewAdmobInterstitial ();
	}
	
	/// <summary>
	/// Retries after the same delay, with no limit on the number of attempts.
	/// </summary>
	void HandleOnInterstitialLoadFail ()
	{
		Debug.Log("UM_AdManager.OnInterstitialLoadFail()");
		
		LoadNewAdmobInterstitial ();
	}
	
	void HandleOnInterstitialLoaded ()
	{
		Debug.Log("UM_AdManager.OnInterstitialLoaded()");
	}

	/// <summary>
	/// Downloads the remote config for the current target, polling once per frame until the
	/// download is done. It reads tagged lines: [URL] sets the popup image, [LINK] the link, [SEC]
	/// the cooldown and [OPT] the ad priorities. Lines without a known tag are ignored.
	/// </summary>
	IEnumerator LoadDralatroAdvUrlProcess() {

		string url = string.Empty;		
		switch(target) {
		case TARGET.ALPHA:
			 url = DRALATRO_URL_ALPHA;
			break;
		case TARGET.BETA:
			url = DRALATRO_URL_BETA;
			break;
		case TARGET.REAL:
			url = DRALATRO_URL_REAL;
			break;
		default:
			break;
		}

		if(string.IsNullOrEmpty(url) == false) {
			
			Debug.Log("LoadDralatroAdvUrlProcess : " + url);
			
			WWW www = new WWW(url);
			while(!www.isDone) {
				yield return null;
			}
			
			Debug.Log("Load Complete : " + www.text);
			
			// Removes tabs and turns CRLF and lone CR into LF, so "a\r\nb\rc" becomes "a\nb\nc".
			string strData = www.text.Replace("\t",string.Empty).Replace("\r\n","\r").Replace("\r", "\n").Trim();
			string[] strDatas = strData.Split(new char[]{'\n'});
			
			for(int i=0; i<strDatas.Length; i++) {

				// The substring length equals the tag length, so a tag is only stripped correctly
				// at the start of a line; the length test requires a value after the tag.
				if(strDatas[i].IndexOf("[URL]") > -1 && strDatas[i].Length > 5) {
					dralatroAdvImg = strDatas[i].Substring(5);
				} else if(strDatas[i].IndexOf("[LINK]") > -1 && strDatas[i].Length > 6) {
					dralatroAdvLink = strDatas[i].Substring(6);
				} else if(strDatas[i].IndexOf("[SEC]") > -1 && strDatas[i].Length > 5) {
					// limitSec is reset as well, so a newly read cooldown allows a popup at once.
					dralatroAdvSec = 0;
					limitSec = 0;
					// An unparsable value leaves 0, which keeps ShowDralatroAdv from showing
					// anything.
					float.TryParse(strDatas[i].Substring(5), out dralatroAdvSec);
				} else if(strDatas[i].IndexOf("[OPT]") > -1 && strDatas[i].Length > 5) {
					adsPriorityDic = Util.StringToDictionary(strDatas[i].Substring(5));
				}
			}
		}
		yield return null;
	}

	/// <summary>
	/// True when Unity Ads or AdColony has a rewarded ad ready.
	/// </summary>
	public bool IsAdsReady() {
		return (Advertisement.IsReady() || AdColony.IsV4VCAvailable (ADCOLONY_REWARD_ZONE_ID));
	}
	
	/// <summary>
	/// Shows the image popup only after more than one saved play and only when an image and a link
	/// are set, the lock is off, the cooldown is positive and the previous cooldown has passed.
	/// With a cooldown of 300 shown at realtime 100, the next popup can open at 400 or later.
	/// </summary>
	public bool ShowDralatroAdv() {
		if(GetPlayCount() > 1 &&
		   string.IsNullOrEmpty(dralatroAdvImg) == false &&
		   string.IsNullOrEmpty(dralatroAdvLink) == false &&
		   isDralatroAdvLock == false &&
		   dralatroAdvSec > 0f &&
		   limitSec <= Time.realtimeSinceStartup) {

			string dralatroLink = "LINK:" + dralatroAdvLink;
			UISystemPopup.OpenPopup("IMG", string.Empty, string.Empty, "L", string.Empty, "OK:ACTION,CLOSE:CLOSE", LinkDralatroAdv, null, dralatroLink, null, dralatroAdvImg, null);
			limitSec = Time.realtimeSinceStartup + dralatroAdvSec;
			return true;
		}
		return false;
	}
	
	private void LinkDralatroAdv() {
		Application.OpenURL(dralatroAdvLink);
	}
	
	/// <summary>
	/// The static instance points to whichever object woke last, and DontDestroyOnLoad keeps it
	/// across scene loads. A target kept in the static targetFromIOS is applied again to the new
	/// object.
	/// </summary>
	void Awake() {
		instance = this;
		DontDestroyOnLoad(gameObject);
		
		this.languageFontNames = new Dictionary<string, string>();
		// All three languages map to one font name, so switching among them keeps the cached font.
		languageFontNames.Add("KOR", "NotoSansCJKkr-Bold");
		languageFontNames.Add("JPN", "NotoSansCJKkr-Bold");
		languageFontNames.Add("CHN", "NotoSansCJKkr-Bold");
		
		if(!string.IsNullOrEmpty(targetFromIOS)) {
			MSG_ChangeTarget(targetFromIOS);	
		}
	}


	/// <summary>
	/// Rebuilds progress from ObscuredPrefs and fills GAME_DATA with local defaults, a price table
	/// and loaded costumes. It ends by sending the login log. It must run before ClearStage,
	/// GetStageRating, SelectCostume or StartStage, since they read state set here; a second call
	/// starts again from cleared collections.
	/// </summary>
	public void SetInitDatas() {
		stageRatings.Clear();
		costumes.Clear();
		gold = 0;
		GAME_DATA.gold = 0;
		
		
		headStage = GetHeadStage();
		// ObscuredPrefs.GetInt gives 0 for a missing key, so a new player starts with head stage
		// 1.
		if (headStage <= 0) SetHeadStage(1);
		GAME_DATA.focusedStage = headStage;
		
		bool dirtyStageRate = false;
		stageRating = ObscuredPrefs.GetString("STAGE_RATINGS");
		// Pads the saved string with zeros up to MAX_STAGE and saves it if padding was needed.
		// With MAX_STAGE 5, "35" becomes "35000".
		while (stageRating.Length < GAME_DATA.MAX_STAGE) { stageRating += "0"; dirtyStageRate = true; }
		if (dirtyStageRate) ObscuredPrefs.SetString("STAGE_RATINGS", stageRating);
		// Each character must be a digit or int.Parse throws; a string longer than MAX_STAGE is
		// kept whole.
		for (int i = 0; i < stageRating.Length; i++) stageRatings.Add(int.Parse(stageRating.Substring(i, 1)));

		ResourceManager.instance.StartDownloadResources();

		GAME_DATA.setLockInfoAndRateAndExtraStageData(headStage, headStageInfo , stageRating, null);

		GAME_DATA.friendDatas = new Dictionary<string,P_FriendData>();
		GAME_DATA.ParsePriceList(GetStandAlonePriceData());
		GAME_DATA.ParseMyPriceDic(GetStandAlonePriceData());
		GAME_DATA.gameOptions = new Dictionary<string,string>();
		GAME_DATA.gameOptions.Add("USING_CHAR", "CHAR1");
		GAME_DATA.gameOptions.Add("ALLOW_MSG", "Y");
		GAME_DATA.todayTips = new string[] {"게임팁 테스트", "파일 생성", "생성", "1122"};
		GAME_DATA.setupDatas = new Dictionary<string,string>();
		GAME_DATA.enableShoeTick = true;
		GAME_DATA.bonusStageDatas = null;
		GAME_DATA.tutorialDatas = new Dictionary<string, int>();

		GAME_DATA.C_CharacterDatas = new Dictionary<string,string>();
		GAME_DATA.C_CharacterDatas.Add("CHAR1", "CSTM:CSTM1A,LV:1");
		GAME_DATA.C_CharacterDatas.Add("CHAR2", "CSTM:CSTM2A,LV:1");
		GAME_DATA.C_CharacterDatas.Add("CHAR3", "CSTM:CSTM3A,LV:1");
		
		GAME_DATA.C_BoosterDatas = new Dictionary<string,int>();
		GAME_DATA.C_BoosterDatas.Add("MAGNET", 2);
		
		GAME_DATA.C_CostumeDatas = new Dictionary<string,string>();
		GAME_DATA.C_CostumeDatas.Add("CSTM1A", "1");
		
		GAME_DATA.C_ItemDatas = new Dictionary<string,int>();
		GAME_DATA.C_ItemDatas.Add("ADDITIONAL_ENERGY",0);
		GAME_DATA.C_ItemDatas.Add("CONTINUE_TICKET",0);
		
		GAME_DATA.C_PlayerAssets = new Dictionary<string,string>();
		// gold was set to 0 above, so this asset entry starts at zero; the saved amount reaches
		// GAME_DATA through SetGold further down.
		GAME_DATA.C_PlayerAssets.Add("GOLD", "CHANGED:0,GOLD:" + gold.ToString());
		GAME_DATA.C_PlayerAssets.Add("MSGCNT", "0");
		GAME_DATA.C_PlayerAssets.Add("RUBY", "CHANGED:0,RUBY:0");
		GAME_DATA.C_PlayerAssets.Add("SHOE", "CHANGED:0,NEXTLIFETIME:-1,SHOE:38");
		
		GAME_DATA.C_PetDatas = new Dictionary<string,string>();
		GAME_DATA.C_PetDatas.Add("PS288", "ID:PG4_004,EXP:5200");


		// CSTM1A is always owned; every other flag is read from the key BuyCostume writes, which
		// is the costume code itself.
		costumes.Add("CSTM1A", true);
		costumes.Add("CSTM1B", ObscuredPrefs.GetBool("CSTM1B"));
		costumes.Add("CSTM1C", ObscuredPrefs.GetBool("CSTM1C"));
		costumes.Add("CSTM1D", ObscuredPrefs.GetBool("CSTM1D"));
		costumes.Add("CSTM1E", ObscuredPrefs.GetBool("CSTM1E"));
		
		costumes.Add("CSTM2A", ObscuredPrefs.GetBool("CSTM2A"));
		costumes.Add("CSTM2B", ObscuredPrefs.GetBool("CSTM2B"));
		costumes.Add("CSTM2C", ObscuredPrefs.GetBool("CSTM2C"));
		costumes.Add("CSTM2D", ObscuredPrefs.GetBool("CSTM2D"));
		costumes.Add("CSTM2E", ObscuredPrefs.GetBool("CSTM2E"));
		
		costumes.Add("CSTM3A", ObscuredPrefs.GetBool("CSTM3A"));
		costumes.Add("CSTM3B", ObscuredPrefs.GetBool("CSTM3B"));
		costumes.Add("CSTM3C", ObscuredPrefs.GetBool("CSTM3C"));
		costumes.Add("CSTM3D", ObscuredPrefs.GetBool("CSTM3D"));
		costumes.Add("CSTM3E", ObscuredPrefs.GetBool("CSTM3E"));
		
		costume = ObscuredPrefs.GetString("COSTUME");
		// Must run after costumes and gameOptions are filled, because SelectCostume reads and
		// writes both. A saved code missing from costumes is not applied, but costume still holds
		// it.
		if (string.IsNullOrEmpty(costume)) SelectCostume("CSTM1A");
		else SelectCostume(costume);

		gold = ObscuredPrefs.GetInt("GOLD");
		// SetGold clamps a negative saved value to 0 and saves it back.
		SetGold(gold);

		GAME_DATA.selectedCostume = costume;

		playCount = ObscuredPrefs.GetInt("PLAY_COUNT");
		isReviewed = ObscuredPrefs.GetBool("REVIEWED");

		SendDralatroLogLogin ();
	}

	public bool IsReviewed() {
		return isReviewed;
	}

	public void SetReviewed() {
		isReviewed = true;
		ObscuredPrefs.SetBool("REVIEWED", isReviewed);
	}

	/// <summary>
	/// Reads the in-memory count, while GetPlayCount reads prefs; IncreasePlayCount writes both, so
	/// they agree.
	/// </summary>
	public bool IsFirstPlay() {
		return playCount == 0;
	}

	public void IncreasePlayCount() {
		playCount++;
		ObscuredPrefs.SetInt("PLAY_COUNT", playCount);
	}

	public int GetPlayCount() {
		return ObscuredPrefs.GetInt("PLAY_COUNT");
	}

	/// <summary>
	/// Writes the field, GAME_DATA and prefs together so all three stay equal.
	/// </summary>
	public void SetHeadStage(int stageNum_p) {
		headStage = stageNum_p;
		GAME_DATA.headStage = headStage;
		ObscuredPrefs.SetInt("HEAD_STAGE", headStage);
	}

	public int GetHeadStage() {
		return ObscuredPrefs.GetInt("HEAD_STAGE");
	}

	public string GetNowCostume() {
		return costume;
	}

	public bool IsSelectableCostume(string costumeCode_p) {
		if(costumes.ContainsKey(costumeCode_p) && costumes[costumeCode_p]) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// Negative results become 0 and there is no upper bound. In C#'s default unchecked arithmetic
	/// an AddGold that overflows int wraps negative and is then stored as 0.
	/// </summary>
	public void SetGold(int gold_p) {
		if(gold_p < 0 ) gold_p = 0;

		gold = gold_p;
		GAME_DATA.gold = gold;
		ObscuredPrefs.SetInt("GOLD", gold);
	}

	/// <summary>
	/// Does not check that enough gold is held; 300 gold minus 500 is stored as 0, so callers must
	/// check first.
	/// </summary>
	public void UseGold(int useGold_p) {
		SetGold((int)gold - useGold_p);
	}

	public void AddGold(int addGold_p) {
		SetGold((int)gold + addGold_p);
	}

	/// <summary>
	/// Accepts any known costume code, owned or not; IsSelectableCostume is the ownership check.
	/// The first five characters choose the character, whose data entry is rewritten with this
	/// costume at LV:1. A CSTM2 code, for example, switches USING_CHAR to CHAR2.
	/// </summary>
	public void SelectCostume(string costumeCode_p) {
		if(costumes.ContainsKey(costumeCode_p)) {
			costume = costumeCode_p;
			GAME_DATA.selectedCostume = costume;
			
			switch(costume.Substring(0, 5)) {
				case "CSTM1":
					GAME_DATA.gameOptions["USING_CHAR"] = "CHAR1";
					break;
				case "CSTM2":
					GAME_DATA.gameOptions["USING_CHAR"] = "CHAR2";
					break;
				case "CSTM3":
					GAME_DATA.gameOptions["USING_CHAR"] = "CHAR3";
					break;
			}
			
			GAME_DATA.C_CharacterDatas[GAME_DATA.gameOptions["USING_CHAR"]] = "CSTM:" + costumeCode_p + ",LV:1";
			ObscuredPrefs.SetString("COSTUME", costume);
		}
	}

	/// <summary>
	/// Marks the costume owned and saves it; a code not listed in SetInitDatas is counted now but
	/// not read back on the next launch.
	/// </summary>
	public void BuyCostume(string costumeCode_p) {
		costumes[costumeCode_p] = true;
		ObscuredPrefs.SetBool(costumeCode_p , true);
	}

	/// <summary>
	/// Counts owned entries; after SetInitDatas the result is at least 1 because CSTM1A is always
	/// owned.
	/// </summary>
	public int GetHadCostumeNum() {
		int sum = 0;

		foreach(string costumeCode in costumes.Keys) {
			if(costumes[costumeCode]) {
				sum++;
			}
		}

		return sum;
	}
	
	/// <summary>
	/// Grades a finished story stage and sets the clear gold, the area flags and the head stage. A
	/// new best grade pays 50, 100, 150, 200 or 500 for grades 1 to 5, and a replay without
	/// improvement pays 10 to 50. Clearing the current head with a grade above 0 advances the head;
	/// with head 12, clearing stage 12 at grade 2 sets it to 13.
	/// </summary>
	public void ClearStage(int stageNum_p, int clearGrade_p) {
		// Both checks must read the old rating, so they run before SetStageInfo overwrites it.
		bool isFirstClear = IsFirstClear(stageNum_p, clearGrade_p);
		GAME_DATA.isFirstClear = isFirstClear;
		bool isNew = IsNewGradeClear(stageNum_p, clearGrade_p);

		GAME_DATA.isAreaClear = false;
		GAME_DATA.isAreaPerfectClear = false;

		SetStageInfo(stageNum_p, clearGrade_p);
		


		if(isNew) {
			switch(clearGrade_p) {
			case 1:	PlayerInfo.clearGold = 50;	break;
			case 2:	PlayerInfo.clearGold = 100;	break;
			case 3:	PlayerInfo.clearGold = 150;	break;
			case 4:	PlayerInfo.clearGold = 200;	break;
			case 5:	PlayerInfo.clearGold = 500;	break;
			}

			Debug.Log(GAME_DATA.getMaxStarInNowWorld() + ":" + GAME_DATA.getTotalStarInWorld(GAME_DATA.nCurrentAreaInWorldMap));

			if(isFirstClear) {
				switch(stageNum_p) {
					case 30:
					case 60:
					case 90:
					case 120:
					case 150:
					GAME_DATA.isAreaClear = true;
					break;
				}
			}

			// Sets the perfect flag when the current world's star total has reached its maximum.
			if(GAME_DATA.getMaxStarInNowWorld() <= GAME_DATA.getTotalStarInWorld(GAME_DATA.nCurrentAreaInWorldMap)) {
				GAME_DATA.isAreaPerfectClear = true;
			}
		} else {

			switch(clearGrade_p) {
			case 1:
				PlayerInfo.clearGold = 10;
				break;
			case 2:
				PlayerInfo.clearGold = 20;
				break;
			case 3:
				PlayerInfo.clearGold = 30;
				break;
			case 4:
				PlayerInfo.clearGold = 40;
				break;
			case 5:
				PlayerInfo.clearGold = 50;
				break;
			}
		}

		if(clearGrade_p > 0 && stageNum_p >= headStage) {

			if(stageNum_p >= GAME_DATA.MAX_STAGE) {
				SetHeadStage(stageNum_p+1); //end of game
			} else {
				SetHeadStage(stageNum_p+1);
			}

			GAME_DATA.focusedStage = headStage;
		}
		
	}


	/// <summary>
	/// True only when the stage had no rating yet and the new grade is above 0.
	/// </summary>
	private bool IsFirstClear(int stageNum_p, int clearGrade_p) {

		if(stageRatings[stageNum_p-1] == 0 && stageRatings[stageNum_p-1] < clearGrade_p) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// True when the grade beats the saved rating; a saved 3 and a new 4 gives true and 200 gold.
	/// </summary>
	private bool IsNewGradeClear(int stageNum_p, int clearGrade_p) {
		
		if(stageRatings[stageNum_p-1] < clearGrade_p) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Stage numbers are 1-based; 0 or a number past the list length throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	public int GetStageRating(int stageNum_p) {
		return stageRatings[stageNum_p-1];
	}

	public bool IsCleardStage(int stageNum_p) {
		return stageRatings[stageNum_p-1] > 0;
	}

	/// <summary>
	/// Every stage up to and including the head stage can be opened.
	/// </summary>
	public bool IsOpenableStage(int stageNum_p) {
		return stageNum_p <= headStage;
	}

	
	/// <summary>
	/// Ratings only ever rise. The string is rebuilt from the list one digit per stage, which keeps
	/// their lengths equal while grades stay 0 to 5, and GAME_DATA is refreshed even when nothing
	/// changed.
	/// </summary>
	private void SetStageInfo(int stageNum_p, int clearGrade_p) {
		
		if (stageRatings[stageNum_p-1] < clearGrade_p) {
			stageRatings[stageNum_p-1] = clearGrade_p;
			
			stageRating = string.Empty;
			for (int i = 0; i < stageRatings.Count; i++) stageRating += stageRatings[i].ToString();
			ObscuredPrefs.SetString("STAGE_RATINGS", stageRating);

		}
		
		GAME_DATA.setLockInfoAndRateAndExtraStageData(headStage, headStageInfo , stageRating, null);
	}


	public bool IsOpeningStageCleared() {
		return ObscuredPrefs.GetBool("OPENING_STAGE_CLEARED");
	}

	public void SetOpeningStageCleared() {
		ObscuredPrefs.SetBool("OPENING_STAGE_CLEARED", true);
	}


	/// <summary>
	/// Builds a new local price table on each call, grouped by category. Each entry is a KEY;value
	/// list separated by '|', with PRICE written as currency:amount; GetCostumeInfoDic parses the
	/// CSTM group.
	/// </summary>
	public Dictionary<string, Dictionary<string, string>> GetStandAlonePriceData() {

		Dictionary<string, Dictionary<string, string>> rst = new Dictionary<string, Dictionary<string, string>>();
		Dictionary<string, string> subDic = null;

		subDic = new Dictionary<string, string>();
		subDic.Add("BSTR:MAGNET:T1", "NAME;별자석*1개|QTY;1|PRICE;GOLD:400");
		subDic.Add("BSTR:MAGNET:T2", "NAME;별자석*5개|QTY;5|PRICE;GOLD:2000");
		subDic.Add("BSTR:MAGNET:T3", "NAME;별자석*12개|QTY;12|PRICE;GOLD:4000|TEXT;20% 보너스");

		subDic.Add("BSTR:POTION:T1", "NAME;물약*1개|QTY;1|PRICE;RUBY:5");
		subDic.Add("BSTR:POTION:T2", "NAME;물약*5개|QTY;5|PRICE;RUBY:25");
		subDic.Add("BSTR:POTION:T3", "NAME;물약*11개|QTY;11|PRICE;RUBY:50|TEXT;10% 보너스");

		subDic.Add("BSTR:SHIELD:T1", "NAME;방어막*1개|QTY;1|PRICE;GOLD:300");
		subDic.Add("BSTR:SHIELD:T2", "NAME;방어막*5개|QTY;5|PRICE;GOLD:1500");
		subDic.Add("BSTR:SHIELD:T3", "NAME;방어막*11개|QTY;11|PRICE;GOLD:3000|TEXT;10% 보너스");

		rst.Add("BSTR", subDic);

		subDic = new Dictionary<string, string>();
		subDic.Add("CHAR:CHAR1", "NAME;클로이|PRICE;NOT_FOR_SALE");
		subDic.Add("CHAR:CHAR2", "NAME;라이언|PRICE;RUBY:100|BONUS;GOLD:10000");
		subDic.Add("CHAR:CHAR3", "NAME;퐁쿠|PRICE;RUBY:120|BONUS;GOLD:20000");
		rst.Add("CHAR", subDic);
		
		subDic = new Dictionary<string, string>();
		subDic.Add("CSTM:CSTM1A", "NAME;기본|PRICE;NOT_FOR_SALE|CHAR;CHAR1");
		subDic.Add("CSTM:CSTM1B", "NAME;토끼|PRICE;GOLD:10000|CHAR;CHAR1");
		subDic.Add("CSTM:CSTM1C", "NAME;모험가|PRICE;STAR:300|CHAR;CHAR1");
		subDic.Add("CSTM:CSTM1D", "NAME;학생|PRICE;GOLD:10000|CHAR;CHAR1");
		subDic.Add("CSTM:CSTM1E", "NAME;여경|PRICE;GOLD:10000|CHAR;CHAR1");
		
		subDic.Add("CSTM:CSTM2A", "NAME;기본|PRICE;STAGE:10|CHAR;CHAR2");
		subDic.Add("CSTM:CSTM2B", "NAME;집사|PRICE;GOLD:10000|CHAR;CHAR2");
		subDic.Add("CSTM:CSTM2C", "NAME;사자|PRICE;GOLD:10000|CHAR;CHAR2");
		subDic.Add("CSTM:CSTM2D", "NAME;카우보이|PRICE;GOLD:10000|CHAR;CHAR2");
		subDic.Add("CSTM:CSTM2E", "NAME;메카닉|PRICE;GOLD:10000|CHAR;CHAR2");
		
		subDic.Add("CSTM:CSTM3A", "NAME;기본|PRICE;STAGE:20|CHAR;CHAR3");
		subDic.Add("CSTM:CSTM3B", "NAME;탐험가|PRICE;GOLD:10000|CHAR;CHAR3");
		subDic.Add("CSTM:CSTM3C", "NAME;해군|PRICE;GOLD:10000|CHAR;CHAR3");
		subDic.Add("CSTM:CSTM3D", "NAME;해적|PRICE;GOLD:10000|CHAR;CHAR3");
		subDic.Add("CSTM:CSTM3E", "NAME;팬더|PRICE;GOLD:10000|CHAR;CHAR3");
		rst.Add("CSTM", subDic);

		subDic = new Dictionary<string, string>();
		subDic.Add("STAGE:UNLOCK", "NAME;스테이지 열기|PRICE;RUBY:10");
		rst.Add("STAGE", subDic);
		
		return rst;
	}

	/// <summary>
	/// echo_p picks the UI path. OPEN_NEXT_AREA and REFRESH_HEAD_STAGE_LOCK_STATUS unlock the head
	/// stage info when GAME_DATA.C_StageChanges exists. Opening the first stage of the next area
	/// plays the unlock effect and rebuilds the map; other stages refresh the slot, character
	/// position and scroll. Any other echo shows the ready panel.
	/// </summary>
	public void OpenStageSlot(int stageNum_p, string echo_p = null) {

		GAME_DATA.stageInfo = GAME_DATA.headStageInfo;

		const string stageTypeNotation = "STORY";

		if (stageTypeNotation == "BONUS")
		{
			SubPanelBonusReady.GetInstace().Init();
			SubPanelBonusReady.GetInstace().ShowPanel(stageNum_p);
		} 
		else if (echo_p == "REFRESH_AREABRIDGE")
		{
			SubPanelLockedStage.GetInstace().Init();
			SubPanelLockedStage.GetInstace().ShowPanel(stageNum_p);
		}
		else if (echo_p == "OPEN_NEXT_AREA")
		{
			SubPanelLockedStage.GetInstace().Init();
			SubPanelLockedStage.GetInstace().ShowPanel(stageNum_p);
			
			if (GAME_DATA.C_StageChanges != null)
			{
				GAME_DATA.headStageInfo["LOCKED"] = "N";
				// After the loop KEYS holds the last value enumerated, which is the only value
				// when there is one change.
				foreach(KeyValuePair<string, string> keyValue in GAME_DATA.C_StageChanges)		
					GAME_DATA.headStageInfo["KEYS"] = keyValue.Value;

				if (stageNum_p == StageSelectSceneManager.instance.GetLastStageNumInThisArea() + 1) 
				{
					SubPanelLockedStage.instance.HidePanel();
					SubPanelUnlockEffect.GetInstace().Init(GAME_DATA.nCurrentAreaInWorldMap + 1);
					SubPanelUnlockEffect.GetInstace().ShowPanel();
					StageSelectSceneManager.instance.InitWorldArea();
					StageSelectSceneManager.instance.InitMapAndBgAndStages();
					StartCoroutine(SubPanelUnlockEffect.GetInstace().WaitAndHide());
				}
				else 
				{
					StageSelectSceneManager.instance.stageSlotManager.SetStageSlot(GAME_DATA.headStage - 1);
					StageSelectSceneManager.instance.refreshCharacterLocation();
					StageSelectSceneManager.instance.InitScrollPos();
					SubPanelLockedStage.instance.HidePanel();
					UIAudioManager.PlaySound(UIAudioManager.SOUND.AREA_OPEN);
				}
			}
		}
		else if (echo_p == "REFRESH_HEAD_STAGE_LOCK_STATUS")
		{
			if (GAME_DATA.C_StageChanges != null)
			{
				GAME_DATA.headStageInfo["LOCKED"] = "N";
				foreach(KeyValuePair<string, string> keyValue in GAME_DATA.C_StageChanges)		
					GAME_DATA.headStageInfo["KEYS"] = keyValue.Value;

				if (stageNum_p != StageSelectSceneManager.instance.GetLastStageNumInThisArea() + 1) 
				{
					StageSelectSceneManager.instance.stageSlotManager.SetStageSlot(GAME_DATA.headStage - 1);
					StageSelectSceneManager.instance.refreshCharacterLocation();
					StageSelectSceneManager.instance.InitScrollPos();
				}
			}
		}
		else
		{
			StageSelectSceneManager.instance.subPanelManager.ShowReadyPanel(stageNum_p);
		}
	}



	/// <summary>
	/// Fills the PlayerInfo fields the game scene reads, counts the play (which gates
	/// ShowDralatroAdv) and loads the stage. It also sends a tutorial log the first time stage 2 is
	/// played. GAME_DATA.gameOptions must already hold USING_CHAR, which SetInitDatas adds.
	/// </summary>
	public void StartStage(int stageNum_p, Dictionary<string,string> gameOption_p = null) {

		GAME_DATA.focusedStage = stageNum_p;
		
		PlayerInfo.stageNumber = stageNum_p;
		PlayerInfo.lastRatingInThisStage = GAME_DATA.getStageRating(stageNum_p);

		PlayerInfo.charCode = GAME_DATA.gameOptions["USING_CHAR"];
		PlayerInfo.costumeCode = GAME_DATA.GetCostume(GAME_DATA.gameOptions["USING_CHAR"]);
		
		if(gameOption_p == null) {
			PlayerInfo.gameOption = new Dictionary<string, string>();
		} else {
			PlayerInfo.gameOption = gameOption_p;
		}

		PlayerInfo.playOption = new Dictionary<string, string>();

		instance.IncreasePlayCount();
		
		PlayerInfo.stageType = "STORY";
		

		ResourceManager.instance.LoadStage(stageNum_p, false);

		PlusAdNonRewardCounter ();

		if(PlayerInfo.lastRatingInThisStage == 0 && stageNum_p == 2) {
			AdBrixManager.SendLog("tutorial_3", true);
		}
	}

	/// <summary>
	/// For story stages it grades the stage from playResult["RATING"], which must exist and be
	/// numeric, and records it as the last stage. When the result moves on, focus goes to the head
	/// stage, or to the one before it if the head is locked. It then leaves the stage.
	/// </summary>
	public void Finish(int stageNum, string stageType, Dictionary<string,string> playResult, Dictionary<string,string> playDatas) {

		if (stageType == "STORY") {
			ClearStage(stageNum, int.Parse(playResult["RATING"]));
		}

		GAME_DATA.setLockInfoAndRateAndExtraStageData(headStage, headStageInfo , stageRating, null);

		if (stageType == "STORY") { // 스토리
			GAME_DATA.focusedStage = stageNum;
			GAME_DATA.lastStage = stageNum;
			GAME_DATA.headStageInfo = headStageInfo;
		}
		
		GAME_DATA.lastStageType = stageType;
		GAME_DATA.stageResult = playResult;
		
		if (GAME_DATA.isMoveNextStage()) 
		{
			GAME_DATA.focusedStage = GAME_DATA.headStage;
			if(GAME_DATA.GetHeadStageLocked()) {
				GAME_DATA.focusedStage = GAME_DATA.headStage - 1;
			}
		}
		StageManager.instance.ExitFromThisStage();
	}

	/// <summary>
	/// With version "1.2", target BETA and Korean as the system language the result is "1.2 BETA
	/// Korean"; REAL returns the plain version.
	/// </summary>
	public string GetVersion() {
		string rst = version;

		switch(target) {
		case TARGET.ALPHA:
			rst += " ALPHA " + Application.systemLanguage.ToString();
			break;
		case TARGET.BETA:
			rst += " BETA " + Application.systemLanguage.ToString();
			break;
		case TARGET.REAL:
			break;
		default:
			break;
		}

		return rst;
	}

	/// <summary>
	/// Logs the store price and currency of the bought product. When billing is not connected or
	/// the product is not listed, it logs 1 USD and a Default purchase instead.
	/// </summary>
	void PurchaseLog(string productId_p) {
		

		bool isCompleted = false;
		if(UM_InAppPurchaseManager.Client.IsConnected) {
			foreach(UM_InAppProduct ip in UM_InAppPurchaseManager.InAppProducts) {
				if(ip.id == productId_p) {

					isCompleted = true;
					
					FacebookManager.LogPurchase(ip.ActualPriceValue, ip.CurrencyCode);
					AdBrixManager.SendBuyLog(productId_p);

				}
			}
		}

		if(!isCompleted) {
			//default
			FacebookManager.LogPurchase(1f, "USD");
			AdBrixManager.SendBuyLog("Default");
		}
	}

	/// <summary>
	/// Needs GAME_DATA.abpriceList["CSTM"] to exist. The key "CSTM:CSTM1B" is stored as CSTM1B, and
	/// a PRICE of "GOLD:10000" adds a GOLD entry of "10000" beside PRICE. NOT_FOR_SALE has no
	/// colon, so no extra key is added for it.
	/// </summary>
	public Dictionary<string, Dictionary<string, string>> GetCostumeInfoDic() {
		if (costumeInfos == null) 
		{
			costumeInfos = new Dictionary<string, Dictionary<string, string>>();
			Dictionary<string, string> parentInfo = GAME_DATA.abpriceList["CSTM"];
			
			foreach (string key in parentInfo.Keys)
			{
				Dictionary<string, string> infos = Util.StringToDictionary(parentInfo[key], '|', ';');
				if (infos.ContainsKey("PRICE")) 
				{
					string[] splits = infos["PRICE"].Split(':');
					if (splits.Length > 1) infos.Add(splits[0], splits[1]);
				}
				string[] costumeCodeSplit = key.Split(':');
				costumeInfos.Add(costumeCodeSplit[1], infos);
			}
		}
		
		return costumeInfos;
	}

	/// <summary>
	/// Mapped languages get their font from Resources/Fonts, cached until the mapped name changes.
	/// If the load fails the base font is returned and the load is tried again on the next call.
	/// </summary>
	public Font GetFontThisLanguage() {

		if(languageFontNames.ContainsKey(TextData.language)) {
			if(languageFontNames[TextData.language] != selectedFontName && selectedFont != null ) {
				Font.DestroyImmediate(selectedFont);
				selectedFont = null;
			}

			if(selectedFont == null) {
				selectedFontName = languageFontNames[TextData.language];
				selectedFont = (Font)Resources.Load("Fonts/" + selectedFontName);
			}
			
			if(selectedFont != null) {
				return selectedFont;
			}
		}
		
		return baseFont;
	}

	/// <summary>
	/// Set by a remove-ads purchase or restored in OnBillingConnectFinishedAction; it is never
	/// cleared here.
	/// </summary>
	public bool IsRemovedAds() {
		return ObscuredPrefs.GetBool("REMOVE_ADS");
	}

	public void SetRemoveAds() {
		ObscuredPrefs.SetBool("REMOVE_ADS", true);
	}

	/// <summary>
	/// Static so it outlives the object; Awake applies it again to a new instance.
	/// </summary>
	static string targetFromIOS = string.Empty;

	/// <summary>
	/// An unknown string leaves target unchanged but is still stored and still restarts the fetch.
	/// The image and link are cleared first so no old popup can show before the new config arrives.
	/// </summary>
	private void MSG_ChangeTarget(string targetStr_p) {
		targetFromIOS = targetStr_p;

		switch(targetStr_p) {
		case "ALPHA":
			target = TARGET.ALPHA;
			break;
		case "BETA":
			target = TARGET.BETA;
			break;
		case "REAL":
			target = TARGET.REAL;
			break;
		}
		
		dralatroAdvImg = string.Empty;
		dralatroAdvLink = string.Empty;
		StopCoroutine("LoadDralatroAdvUrlProcess");
		StartCoroutine("LoadDralatroAdvUrlProcess");
	}
	
	public static void GoReview() {
		// The player is marked as reviewed before the store page opens, whether or not a review is
		// written.
		instance.SetReviewed();
		
		Application.OpenURL("market://details?id=com.dralatro.windadv");
	}
	public static void GoFanPage() {
		Application.OpenURL("https://www.facebook.com/WINDrunnerAdv");
	}
	
	public bool IsRecordCheck() {
		return _isRecordCheck;
	}
	
	/// <summary>
	/// Toggles the flag and returns the new value.
	/// </summary>
	public bool FlipRecordCheck() {
		
		_isRecordCheck = !_isRecordCheck;
		return _isRecordCheck;
	}
	
	public void SetRecordCheck(bool b_p) {
		_isRecordCheck = b_p;
	}
	
	public bool IsRecording() {
		return _isRecording;
	}
	
	public bool IsPaused() { 
		return _isPaused;
	}
	
	public bool IsRecordingFinished() {
		return _isRecordingFinished;
	}
	
	public bool IsUsedReaplyKit() {
		return _isReplayKit;
	}
	
	
	public void StartRecord() {
	}
	
	public void StopRecord() {
		if(_isReplayKit)
		{
			Debug.Log("Stop Record For ReplayKit");	
		}
		else
		{
			Debug.Log("Stop Record For EveryPlay");	
			
		}
	}
	
	public void ShareRecord(int stagenum_p, int clearGrade_p) {
		if(_isReplayKit)
		{
			Debug.Log("Share Record For ReplayKit");
		}
		else
		{
			Debug.Log("Share Record For EveryPlay");	
			if(IsRecordingFinished())
			{
				Debug.Log("Show Sharing Modal");	
			}
		}
	}
	
	/// <summary>
	/// A new recording clears the finished flag, so ShareRecord offers no sharing until
	/// OnRecordingStopped runs.
	/// </summary>
	private void OnRecordingStarted() {
		Debug.Log("On Start Record");
		_isRecording = true;
		_isPaused = false;
		_isRecordingFinished = false;
	}
	
	private void OnRecordingStopped() {
		Debug.Log("On Stop Record");
		_isRecording = false;
		_isRecordingFinished = true;
	}

	void RemoveAllPushes() {
		Singleton<AndroidNotificationManager>.instance.CancelAllLocalNotifications();
	}

	/// <summary>
	/// Cancels every scheduled notification, then schedules three reminders. REAL uses 86400,
	/// 259200 and 604800 seconds (1, 3 and 7 days); ALPHA and BETA use 10, 30 and 70 seconds. The
	/// named texts are used when a Google Play nickname is available.
	/// </summary>
	void SetAllPushes() {
		RemoveAllPushes();

		//using idl palyer name
		string nickName = GetNickname();

		if (target == TARGET.BETA || target == TARGET.ALPHA) {
			if(string.IsNullOrEmpty(nickName)) {
				SetPush(TextData.instance.GetText("PUSH_1_DAY"), 10);
				SetPush(TextData.instance.GetText("PUSH_3_DAY"), 30);
				SetPush(TextData.instance.GetText("PUSH_7_DAY"), 70);
			} else {
				SetPush(TextData.instance.GetText("PUSH_1_DAY_NAME", nickName), 10);
				SetPush(TextData.instance.GetText("PUSH_3_DAY_NAME", nickName), 30);
				SetPush(TextData.instance.GetText("PUSH_7_DAY_NAME", nickName), 70);
			}
		} else {			
			if(string.IsNullOrEmpty(nickName)) {
				SetPush(TextData.instance.GetText("PUSH_1_DAY"), 60 * 60 * 24);
				SetPush(TextData.instance.GetText("PUSH_3_DAY"), 60 * 60 * 24 * 3);
				SetPush(TextData.instance.GetText("PUSH_7_DAY"), 60 * 60 * 24 * 7);
			} else {
				SetPush(TextData.instance.GetText("PUSH_1_DAY_NAME", nickName), 60 * 60 * 24);
				SetPush(TextData.instance.GetText("PUSH_3_DAY_NAME", nickName), 60 * 60 * 24 * 3);
				SetPush(TextData.instance.GetText("PUSH_7_DAY_NAME", nickName), 60 * 60 * 24 * 7);
			}
		}
	}

	/// <summary>
	/// Takes the next id from the manager and passes the delay as whole seconds.
	/// </summary>
	private void SetPush(string text_p, double sec_p) {
		int id = Singleton<AndroidNotificationManager>.instance.GetNextId;

		AndroidNotificationBuilder builder = new AndroidNotificationBuilder(id, "WIND runner adventure", text_p, (int)sec_p);
		
		builder.SetIconName("noti_icon");
		builder.SetVibration(true);

		Singleton<AndroidNotificationManager>.instance.ScheduleLocalNotification(builder);
	}

	/// <summary>
	/// A name is returned only while connected with a loaded player; otherwise it is empty and the
	/// unnamed texts are used.
	/// </summary>
	private string GetNickname() {

		if(GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
			GooglePlayerTemplate player = Singleton<GooglePlayManager>.Instance.player;
			
			if(player != null) {
				return player.name;
			}
		}

		return string.Empty;
	}

	/// <summary>
	/// Reminders are scheduled on pause and cancelled on resume, so they only fire while the app
	/// stays in the background.
	/// </summary>
	void OnApplicationPause(bool isPause_p) {
		if(isPause_p) {
			SetAllPushes();
		} else {
			RemoveAllPushes();
		}
	}

	/// <summary>
	/// Posts the JSON in a form field named json to the log endpoint with type_p appended to the
	/// path; the request is not kept and its response is never read.
	/// </summary>
	public void SendDralatroLog(string type_p, string datas_p) {
		
		WWWForm data = new WWWForm();
		data.AddField("json", datas_p);
		
		string url = "http://log.publisher.example:8080/p009/" + type_p;
		WWW www = new WWW(url, data);
		Debug.Log("Dralatro Log System = URL:" + url + " , DATA:" + datas_p);
	}

	//로그인
	public void SendDralatroLogLogin() {
		Dictionary<string, string> rst = GetDralatroLogBase();
		// JOIN is Y until the opening stage has been cleared.
		rst.Add("JOIN", (IsOpeningStageCleared() ? "N" : "Y")); //신규 유저 여부 N/Y
		
		string json = Json.Serialize(rst);
		
		SendDralatroLog("dailylogin", json);
	}


	//결제
	public void SendDralatroLogPayment(string paymentId_p) {
		Dictionary<string, string> rst = GetDralatroLogBase();
		rst.Add("PRODUCTID", paymentId_p);  // 스토어 인앱 ProductId
		
		string json = Json.Serialize(rst);
		
		SendDralatroLog("payment", json);
	}

	
	//광고
	public void SendDralatroLogAds(string type_p, string company_p) {
		Dictionary<string, string> rst = GetDralatroLogBase();
		rst.Add("AD_TYPE", type_p);
		rst.Add("AD_COMPANY", company_p);
		
		string json = Json.Serialize(rst);
		
		SendDralatroLog("advertisement", json);
	}
	
	/// <summary>
	/// Builds the fields every log record shares: project id, platform, time stamp, device id,
	/// language, head stage and advertising id.
	/// </summary>
	Dictionary<string, string> GetDralatroLogBase() {		
		Dictionary<string, string> rst = new Dictionary<string, string>();

		rst.Add("PRJID", "p009");
		rst.Add("PF", "G");

		long unixTime = (long)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;
		// Custom date formats copy digits literally, so LOGTM is local time to the second, a dot
		// and then the UTC Unix seconds.
		string tmStr = System.DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss." + unixTime.ToString());
		rst.Add("LOGTM", tmStr);
		rst.Add("UID", GetUniqueId());
		rst.Add("SKEY", TextData.language);
		rst.Add("STAGE", GetHeadStage().ToString());
		rst.Add("ADID", GetADID());

		return rst;
	}

	string GetADID() {
		return adid;
	}


	/// <summary>
	/// Creates a random six-digit id on first use, from 100000 to 999998 because the int overload
	/// of Random.Range excludes its maximum. It is kept in plain PlayerPrefs, and two devices can
	/// draw the same value.
	/// </summary>
	string GetUniqueId() {
		if(!PlayerPrefs.HasKey("DEVICE_UNIQUE_ID")) {
			PlayerPrefs.SetString("DEVICE_UNIQUE_ID", UnityEngine.Random.Range(100000, 999999).ToString());
		}
		
		return PlayerPrefs.GetString("DEVICE_UNIQUE_ID");
	}

	
	
}
