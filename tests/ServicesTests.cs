/*
 * Checks what the stage select hands on to the platform stubs and the publisher server: unlocked
 * achievements, submitted scores, publisher logs, the house ad popup, scheduled reminders, the
 * gate and world-map panels, the bonus panels and the star box. Each test starts from the stage
 * select, sets GAME_DATA or prefs, calls StandaloneManager or clicks a named button, then reads
 * panel fields, stub lists or the recorded requests. Dispose clears the static GAME_DATA fields
 * these tests assign, so stage changes, stage info or a last stage type never carry into the next
 * test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using CodeStage.AntiCheat.ObscuredTypes;
using SA.Common.Pattern;
using UnityEngine;
using Xunit;

// Achievements, leaderboards, logs, house ad, push reminders, locked stages, bonus panels and star boxes.
public class ServicesTests : GameTest, IDisposable
{
	/// <summary>
	/// Because the class lists IDisposable again, this public method is the one the interface maps
	/// to, so the statics are cleared before the base disposal runs.
	/// </summary>
	public new void Dispose()
	{
		GAME_DATA.C_StageChanges = null;
		GAME_DATA.stageInfo = null;
		GAME_DATA.lastStageType = null;
		base.Dispose();
	}

	static StandaloneManager SM { get { return StandaloneManager.instance; } }

	// the last publisher log of that kind
	Dictionary<string, string> Log(string path_p)
	{
		// The trailing space in the match stops a kind from matching a longer path that shares its
		// prefix. Last throws if no such log was sent, which fails the test.
		string r = requests.Last(q => q.StartsWith("/p009/" + path_p + " "));
		// Adding 5 skips the characters of json=, so only the body is parsed, and it is parsed as
		// a flat map of strings.
		return JsonSerializer.Deserialize<Dictionary<string, string>>(r.Substring(r.IndexOf("json=") + 5));
	}

	[Fact]
	public void AchievementsUnlockTheRevealedOnesWhoseConditionHoldsAndScoresGoToTheBoards()
	{
		StartToStageSelect();
		SM.ClearStage(30, 5);
		SM.SetOpeningStageCleared();
		SM.BuyCostume("CSTM1B"); SM.BuyCostume("CSTM2A");
		// act 1 cleared, act 2 not yet, the opening one still hidden, 3 costumes
		GooglePlayManager.TestAddAchievement("CgkI0fCTvtIFEAIQAg", GPAchievementState.STATE_REVEALED);
		GooglePlayManager.TestAddAchievement("CgkI0fCTvtIFEAIQAw", GPAchievementState.STATE_REVEALED);
		GooglePlayManager.TestAddAchievement("CgkI0fCTvtIFEAIQAQ", GPAchievementState.STATE_HIDDEN);
		GooglePlayManager.TestAddAchievement("CgkI0fCTvtIFEAIQDA", GPAchievementState.STATE_REVEALED);
		// The hidden achievement stays locked although the opening stage is cleared. The unmet
		// revealed one is never unlocked, and only one unlock is in the list right after the
		// check.
		SM.CheckAchievements();
		List<string> unlocked = Singleton<GooglePlayManager>.Instance.UnlockedAchievementIds;
		Assert.Equal(new[] { "CgkI0fCTvtIFEAIQAg" }, unlocked);
		// After 1.1 s the fourth achievement is unlocked too and is added after the first, so the
		// list order shows the delay.
		Engine.Run(1.1f);
		Assert.Equal(new[] { "CgkI0fCTvtIFEAIQAg", "CgkI0fCTvtIFEAIQDA" }, unlocked);

		SM.SendScoreBoard(1);
		SM.SendScoreBoard(6);
		// Both submissions carry 5, the rating given to stage 30. Argument 1 goes to the act 1
		// board and 6 to the world board. Sorting the pairs makes the check ignore the order of
		// submission.
		Assert.Equal(new[] { "leaderboard_act_1_ranking:5", "leaderboard_world_ranking:5" },
			Singleton<GooglePlayManager>.Instance.SubmittedScores.Select(kv => kv.Key + ":" + kv.Value).OrderBy(x => x));
	}

	[Fact]
	public void LogsAreSentAndAFailedAnswerChangesNothing()
	{
		// Every publisher answer is a 500, so the checks below show that logs are still sent and
		// that the rewards land anyway.
		status = 500;
		Serve("log.publisher.example");
		string said = Logged(() => {
			StartToStageSelect();
			SM.StartAdReward(StandaloneManager.AD_REWARD.GOLD);
			UM_InAppPurchaseManager.TestConnect();
			SM.IAP(StandaloneManager.IAP_SMALL_PACK);
			UM_InAppPurchaseManager.TestPay(StandaloneManager.IAP_SMALL_PACK);
		});
		Assert.Equal(new[] { "Y", "1", "main", "u", "wa_gold_10000" }, new[] { Log("dailylogin")["JOIN"], Log("dailylogin")["STAGE"],
			Log("advertisement")["AD_TYPE"], Log("advertisement")["AD_COMPANY"], Log("payment")["PRODUCTID"] });
		// The ad gold and the small pack both stay credited although every log answer failed.
		Assert.Equal(10300, GAME_DATA.gold);
		foreach(string call in new[] { "LogEvent REWARD_GOLD_BY_ADS", "LogPurchase 1 USD", "AdBrix BUY Default" }) Assert.Contains(call, said);
	}

	[Fact]
	public void HouseAdOpensOnTheMapEverySecAfterTwoPlaysAndSetsTheAdOrder()
	{
		// Each bracketed line is one setting: the image to fetch, its link, the least gap in
		// seconds between two popups, and the ad network order.
		served = "[URL]http://cdn.publisher.example/ad.png\r\n[LINK]http://cdn.publisher.example/go\r\n[SEC]30\r\n[OPT]DEFAULT:112";
		Serve("cdn.publisher.example");
		StartToStageSelect();
		Assert.False(UISystemPopup.IsOpenPopup());
		// The first start, with the default play count, opened no popup. Setting the count to 2
		// and restarting the engine makes the next arrival at the map open the house ad.
		ObscuredPrefs.SetInt("PLAY_COUNT", 2);
		Engine.Reset();
		StartToStageSelect();
		Assert.True(UISystemPopup.IsOpenPopup());
		Assert.Contains(requests, r => r.StartsWith("/ad.png"));
		Click("btnCloseX");
		ResourceManager.instance.LoadMainScene(); // at most once in [SEC] seconds
		Engine.Run(1f);
		Assert.False(UISystemPopup.IsOpenPopup());
		// After 31 s in total the [SEC] gap of 30 has passed, so loading the main scene shows the
		// popup again.
		Engine.Run(30f);
		ResourceManager.instance.LoadMainScene();
		Engine.Run(1f);
		Assert.True(UISystemPopup.IsOpenPopup());
		SM.StartAdReward(StandaloneManager.AD_REWARD.GOLD); // [OPT] names only networks that are not ready
		// The reward ad gives nothing, because the order names only networks that have no ad
		// ready.
		Assert.Equal(0, GAME_DATA.gold);
	}

	[Fact]
	public void BackgroundSchedulesThreeRemindersAndResumeCancelsThem()
	{
		StartToStageSelect();
		List<AndroidNotificationBuilder> pushes = Singleton<AndroidNotificationManager>.instance.Scheduled;
		Engine.Pause(true);
		// The delays are one, three and seven days in seconds: 86400, 3 × 86400 and 7 × 86400.
		Assert.Equal(new[] { 86400, 259200, 604800 }, pushes.Select(p => p.Time));
		Assert.StartsWith("Your adventure", pushes[0].Message);
		Engine.Pause(false);
		Assert.Empty(pushes);

		Singleton<GooglePlayManager>.Instance.player = new GooglePlayerTemplate("Mia");
		SM.target = StandaloneManager.TARGET.BETA;
		// Two background events in a row still leave three reminders, not six. The beta target
		// uses short delays in seconds, and a signed-in player's name opens the message.
		Engine.Pause(true); Engine.Pause(true);
		Assert.Equal(new[] { 10, 30, 70 }, pushes.Select(p => p.Time));
		Assert.StartsWith("Mia, ", pushes[2].Message);
	}

	[Fact]
	public void LockedHeadStageOpensTheGateWithPriceKeysAndTimer()
	{
		StartToStageSelect();
		GAME_DATA.headStageInfo["LOCKED"] = "Y";
		GAME_DATA.headStageInfo["KEYS"] = "f1,f2";
		// 3725 s is 1 h 2 min 5 s, so the auto-unlock timer has time left and is shown.
		GAME_DATA.headStageInfo["UNLOCK_LEFTSEC"] = "3725";
		SM.OpenStageSlot(1);
		SubPanelLockedStage panel = SubPanelLockedStage.instance;
		Assert.True(Shown(panel));
		Assert.Equal(new[] { "1", "text_title_lockgate", "10" }, new[] { panel.labelLockedStage.text, panel.sprTitle.spriteName,
			panel.btnOpenRuby.transform.FindChild("Label").GetComponent<UILabel>().text });
		// With two keys in KEYS, only the third of the three lock slots is shown.
		Assert.Equal(new[] { false, false, true }, panel.LockSlot.Select(s => s.activeSelf));
		Assert.True(panel.autoUnlockTimer.activeSelf);
		Click("btnOpenRuby");
		// Paying rubies opens a popup whose text ends with the world map label.
		Assert.EndsWith("World Map 10", UISystemPopup.instance.lblPopupText.text);
		Click("btnRequestKeyToFriend");
		// Asking friends for a key swaps the gate panel for the key request panel.
		Assert.True(!Shown(panel) && Shown(Active<SubPanelRequestKey>()));
	}

	[Fact]
	public void GateAfterTheAreaOffersTheWorldMap()
	{
		ObscuredPrefs.SetInt("HEAD_STAGE", 31);
		StartToStageSelect();
		StageSelectSceneManager scene = StageSelectSceneManager.instance;
		GAME_DATA.headStageInfo["LOCKED"] = "Y";
		SM.OpenStageSlot(31); // past one area's slots: not ready yet
		Click("btnOpenRuby");
		Assert.Contains("Please wait", UISystemPopup.instance.lblPopupText.text);
		GAME_DATA.headStageInfo.Remove("LOCKED");
		GAME_DATA.headStageInfo["KEYS"] = "TIME,f1"; // two keys, one by a friend
		// Stage 61 with the area-bridge refresh and no LOCKED flag gives the open-gate title. The
		// TIME key shows a clock in the first unlock slot.
		SM.OpenStageSlot(61, "REFRESH_AREABRIDGE");
		Assert.Equal("text_title_opengate", SubPanelLockedStage.instance.sprTitle.spriteName);
		Assert.True(SubPanelLockedStage.instance.UnlockSlot[0].transform.FindChild("clock").gameObject.activeSelf);
		Click("btnNextWorld");
		SubPanelWorldMap map = Active<SubPanelWorldMap>();
		// Only the first two areas have been reached, so only their buttons are shown.
		Assert.Equal(new[] { true, true, false }, new[] { "btnArea1", "btnArea2", "btnArea3" }.Select(n => map.transform.FindChild(n).gameObject.activeSelf));
		Click("btnArea1");
		Assert.False(Shown(map));
		Assert.Equal("bg_area1", scene.sprBg.spriteName);
	}

	[Fact]
	public void OpeningTheNextAreaPlaysTheUnlockEffectAndMovesTheMap()
	{
		ObscuredPrefs.SetInt("HEAD_STAGE", 31);
		StartToStageSelect();
		// the gate of stage 31 is locked, so the map stays on the first area, as Finish leaves it
		GAME_DATA.headStageInfo["LOCKED"] = "Y";
		GAME_DATA.focusedStage = 30;
		GAME_DATA.nCurrentAreaInWorldMap = 0;
		SM.OpenStageSlot(31, "OPEN_NEXT_AREA"); // no changes from a server yet: the gate stays
		Assert.True(Shown(SubPanelLockedStage.instance) && SubPanelUnlockEffect.instance == null);
		// Changes are keyed by stage number as a string and carry the new key list for that stage.
		GAME_DATA.C_StageChanges = new Dictionary<string, string> { { "31", "RUBY,TIME,f1" } };
		SM.OpenStageSlot(31, "OPEN_NEXT_AREA");
		SubPanelUnlockEffect effect = SubPanelUnlockEffect.instance;
		Assert.True(!Shown(SubPanelLockedStage.instance) && Shown(effect));
		Assert.Equal(new[] { "img_worldmap02", "RUBY,TIME,f1", "bg_area2" }, new[] { effect.mapIcon.GetComponent<UISprite>().spriteName,
			GAME_DATA.headStageInfo["KEYS"], StageSelectSceneManager.instance.sprBg.spriteName });
		// The area index is zero-based, so 1 is the second area, and the focus moves from 30 to
		// the gate stage 31.
		Assert.Equal(new[] { 1, 31 }, new[] { GAME_DATA.nCurrentAreaInWorldMap, GAME_DATA.focusedStage });
		Engine.Run(1.5f);
		Assert.True(Shown(effect)); // faded, still growing
		Engine.Run(2.5f);
		// At 4 s the effect has closed, and its map icon has grown to at least ten times its size.
		Assert.True(!Shown(effect) && effect.mapIcon.transform.localScale.x >= 10f);
	}

	[Fact]
	public void BonusReadyShowsTheRewardAndStartsOnlyWhenOpenAndTheResultShowsTheRun()
	{
		StartToStageSelect();
		// With the stage locked and no REWARD entry, the reward background and the start button
		// are hidden and only the disabled start shows.
		GAME_DATA.stageInfo = new Dictionary<string, string> { { "LOCKED", "Y" } };
		SubPanelBonusReady panel = SubPanelBonusReady.GetInstace();
		panel.Init();
		Assert.Equal(new[] { false, false, true }, new[] { panel.bgReward, panel.btnStart, panel.btnStartDis }.Select(o => o.activeSelf));

		// REWARD lists type:amount pairs split by commas, so RUBY:5,GOLD:100 fills the ruby label
		// with 5 and the gold label with 100.
		GAME_DATA.stageInfo = new Dictionary<string, string> { { "REWARD", "RUBY:5,GOLD:100" }, { "LOCKED", "N" } };
		panel.Init();
		panel.ShowPanel(7);
		// The labels and the character animation are only in place after one frame.
		Engine.Step();
		Assert.Equal(new[] { "5", "100", GAME_DATA.shoe.ToString() }, new[] { panel.labelRuby.text, panel.labelGold.text, panel.labelShoes.text });
		Assert.True(panel.btnStart.activeSelf && panel.charAni != null);
		Click("btnStart");
		// Start records stage 7 as both the last selected slot and the last stage, then shows the
		// loading progress.
		Assert.Equal(new[] { 7, 7 }, new[] { UISelectStageSlot.lastSelectedStageNum, GAME_DATA.lastStage });
		Assert.True(Active<UILoadingProgress>() != null);

		// back from a bonus run
		GAME_DATA.stageResult = new Dictionary<string, string> { { "RATING", "1" }, { "ADD_FREESHOE", "2" }, { "ADD_FREEGOLD", "300" }, { "ADD_FREERUBY", "1" } };
		GAME_DATA.lastStageType = "BONUS";
		PlayerInfo.lastStageGotStarNum = 12;
		GAME_DATA.bLoadStageSelectSceneFromStageManager = true;
		// The bonus result panel opens only when the stage select is loaded with the flag set from
		// the stage manager and a last stage type of BONUS. The shoe, gold, ruby and star labels
		// show the stage result and the last star count.
		LoadScene("stageselect");
		Engine.Run(0.2f);
		SubPanelBonusSuccess result = SubPanelBonusSuccess.instance;
		Assert.Equal(new[] { "2", "300", "1", "12" }, new[] { result.labelShoes.text, result.labelGold.text, result.labelRuby.text, result.labelStar.text });
		Assert.True(Shown(result));
		Click("btnClose1");
		Assert.False(Shown(result));
	}

	[Fact]
	public void StarBoxAsksForTheNextRewardOrTellsTheStarsNeeded()
	{
		// Twenty ratings of 5 give 100 stars.
		ObscuredPrefs.SetString("STAGE_RATINGS", new string('5', 20));
		StartToStageSelect();
		SubPanelClearBonus panel = SubPanelClearBonus.GetInstace();
		panel.ShowPanel();
		// 100 stars reach the first two boxes but not the third, so only the third shows its
		// disabled sprite.
		Assert.Equal(new[] { false, false, true }, panel.boxes.Select(b => b.sprDisable.activeSelf));
		Assert.Contains("request reward", Logged(() => { Click("btnBox150"); Click("btnBox50"); }));
		Assert.False(UISystemPopup.IsOpenPopup());
		Click("btnBox100");
		// Only the 100 box opens a popup here. Clicking the 150 and 50 boxes opens none, and at
		// least one of them logs a reward request.
		Assert.True(UISystemPopup.IsOpenPopup());
	}
}
