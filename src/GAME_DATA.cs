/*
 * Static state shared by every scene: server dictionaries, currencies, stage progress and friends,
 * with helpers over them. Stage ratings live in one digit string, with a digit per stage, which
 * the star sums walk. The result checks compare stageResult's RATING against
 * PlayerInfo.lastRatingInThisStage. Price lists are parsed into per-product dictionaries, and
 * friend timers count down from each GameUser's updatedTime.
 */
using System.Collections.Generic;
using System.Linq;

public static class GAME_DATA
{
	public const int MAX_STAR_PER_STAGE = 5;
	public const int MAX_SLOT_PER_WORLD = 30;
	public const int MAX_WORLD = 5;
	public const int MAX_AREA = 5;
	/// <summary>
	/// 150 stages: five worlds of 30 slots each.
	/// </summary>
	public const int MAX_STAGE = MAX_WORLD * MAX_SLOT_PER_WORLD;

	public static int headStage;
	public static Dictionary<string,string> headStageInfo;
	public static string stageRatings;
	public static Dictionary<string,string> stageInfo;
	public static Dictionary<string,string> C_StageChanges;
	public static int focusedStage;
	public static int nCurrentAreaInWorldMap;
	public static int lastStage;
	public static string lastStageType;
	public static Dictionary<string,string> stageResult;
	public static bool isAreaClear, isAreaPerfectClear, isFirstClear;
	public static bool bStartedFromLoadingScene, bLoadStageSelectSceneFromStageManager;
	public static int gold, ruby, shoe;
	public static Dictionary<string,string> gameOptions;
	public static Dictionary<string,string> C_CharacterDatas, C_CostumeDatas, C_PlayerAssets, C_PetDatas, C_EffectDatas;
	public static Dictionary<string,int> C_BoosterDatas, C_ItemDatas;
	public static Dictionary<string,P_FriendData> friendDatas;
	public static Dictionary<string,GameUser> appFriendDic;
	public static string[] todayTips;
	public static Dictionary<string,string> setupDatas, bonusStageDatas;
	public static bool enableShoeTick;
	public static Dictionary<string,int> tutorialDatas;
	public static string selectedCostume;
	public static string selectedPetSlotID;
	public static Dictionary<string,Dictionary<string,string>> abpriceList, myPriceDic;
	public static Dictionary<string,Dictionary<string,int>> priceIntDic;

	static MyPetManager _myPetManager;
	static Dictionary<string,string> _myPetDatas;
	// Built from C_PetDatas (SetInitDatas fills it), again whenever C_PetDatas is replaced.
	public static MyPetManager myPetManager {
		get {
			// This is a reference check. Assigning a new dictionary to C_PetDatas rebuilds the
			// manager on the next read, while editing entries of the same dictionary does not.
			if(_myPetDatas != C_PetDatas) {
				_myPetDatas = C_PetDatas;
				_myPetManager = C_PetDatas == null ? null : new MyPetManager(C_PetDatas);
			}
			return _myPetManager;
		}
	}

	public static void setLockInfoAndRateAndExtraStageData(int headStage_p, Dictionary<string,string> headStageInfo_p, string stageRatings_p, Dictionary<string,string> extra_p) {
		headStage = headStage_p;
		headStageInfo = headStageInfo_p;
		stageRatings = stageRatings_p;
		// A null extra keeps the bonus stage data already held.
		if(extra_p != null) bonusStageDatas = extra_p;
	}

	public static void ParsePriceList(Dictionary<string,Dictionary<string,string>> priceList_p) {
		abpriceList = priceList_p;
		priceIntDic = new Dictionary<string,Dictionary<string,int>>();
		foreach(Dictionary<string,string> category in priceList_p.Values) {
			foreach(KeyValuePair<string,string> product in category) {
				Dictionary<string,int> price = new Dictionary<string,int>();
				// Each product's PRICE entry is split at ':', so "GOLD:500" gives {GOLD: 500}. No
				// PRICE gives an empty dictionary, a non-number price throws, and a product key
				// seen in two categories keeps the later one.
				string[] split = (Util.GetDictionaryValue(Util.StringToDictionary(product.Value, '|', ';'), "PRICE") ?? string.Empty).Split(':');
				if(split.Length > 1) price[split[0]] = int.Parse(split[1]);
				priceIntDic[product.Key] = price;
			}
		}
	}

	public static void ParseMyPriceDic(Dictionary<string,Dictionary<string,string>> priceList_p) {
		myPriceDic = new Dictionary<string,Dictionary<string,string>>();
		foreach(Dictionary<string,string> category in priceList_p.Values)
			foreach(KeyValuePair<string,string> product in category)
				myPriceDic[product.Key] = Util.StringToDictionary(product.Value, '|', ';');
	}

	public static string GetCostume(string charCode_p) {
		return Util.GetDictionaryValue(Util.StringToDictionary(Util.GetDictionaryValue(C_CharacterDatas, charCode_p)), "CSTM");
	}

	public static bool GetHeadStageLocked() {
		return Util.GetDictionaryValue(headStageInfo, "LOCKED") == "Y";
	}

	public static int getStageRating(int stageNum_p) {
		return getStageRating(stageRatings, stageNum_p);
	}

	public static int getStageRating(string ratings_p, int stageNum_p) {
		// One digit per stage, stage 1 first. With "305", stage 1 has 3 stars and stage 3 has 5;
		// stage 4 is out of range and has 0, as does any stage when the string is null.
		if(ratings_p == null || stageNum_p < 1 || stageNum_p > ratings_p.Length) return 0;
		return ratings_p[stageNum_p - 1] - '0';
	}

	static int SumStars(int from_p, int to_p) {
		int sum = 0;
		for(int i = from_p; i <= to_p; i++) sum += getStageRating(i);
		return sum;
	}

	public static int getTotalStar() {
		return SumStars(1, MAX_STAGE);
	}

	public static int getTotalStarInWorld(int world_p) {
		// Worlds count from zero: world 1 sums stages 31 to 60.
		return SumStars(world_p * MAX_SLOT_PER_WORLD + 1, (world_p + 1) * MAX_SLOT_PER_WORLD);
	}

	public static int getMaxStarInNowWorld() {
		// The same 150 for every world: 30 slots of five stars.
		return MAX_SLOT_PER_WORLD * MAX_STAR_PER_STAGE;
	}

	public static bool IsEnoughGold(int gold_p) {
		return gold >= gold_p;
	}

	static int ResultRating() {
		int rating;
		// A missing or non-numeric RATING leaves 0.
		int.TryParse(Util.GetDictionaryValue(stageResult, "RATING"), out rating);
		return rating;
	}

	// The run cleared the head stage for the first time, so the head moved on.
	public static bool isMoveNextStage() {
		// Example: a story run on stage 7 with head 8, rated 2 now and 0 before, gives true. A
		// replay of an already starred stage gives false.
		return lastStageType == "STORY" && ResultRating() > 0 && PlayerInfo.lastRatingInThisStage == 0 && lastStage + 1 == headStage;
	}

	public static bool isNewStageScore() {
		// True whenever a story run beats the stage's earlier rating, first clears included.
		return lastStageType == "STORY" && ResultRating() > PlayerInfo.lastRatingInThisStage;
	}

	public static GameUser getUser(string userID_p) {
		GameUser user = null;
		if(appFriendDic != null) appFriendDic.TryGetValue(userID_p, out user);
		return user;
	}

	public static IEnumerable<GameUser> getSortedAppFriendList() {
		if(appFriendDic == null) return new List<GameUser>();
		// Highest headStg first, returned as a new list.
		return appFriendDic.Values.OrderByDescending(u => u.headStg).ToList();
	}

	// Seconds left of a wait the server gave at updatedTime.
	static int LeftSec(GameUser user_p, int sec_p) {
		if(user_p == null) return 0;
		// Example: a 600-second wait set 250 seconds ago leaves 350. Once the wait has passed it
		// stays at 0, and an unknown user gives 0.
		return System.Math.Max(0, sec_p - (int)(System.DateTime.Now - user_p.updatedTime).TotalSeconds);
	}

	public static int getShareTick(string userID_p) {
		GameUser user = getUser(userID_p);
		return LeftSec(user, user == null ? 0 : user.share_time);
	}

	public static int getRequestShoeTick(string userID_p) {
		GameUser user = getUser(userID_p);
		return LeftSec(user, user == null ? 0 : user.requestShoe_time);
	}
}
