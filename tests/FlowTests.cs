/*
 * Plays the game from boot to a stage and back through helpers inherited from GameTest. Engine.Run
 * advances time by the given seconds, and Click presses an object by name. Save data is written
 * through ObscuredPrefs before StartToStageSelect, so the game reads it at startup. After that the
 * tests check scene names, sprite names and GAME_DATA. Timed checks bracket each transition with
 * one run before it and one after.
 */
using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using Xunit;

// From the start to a stage and back, each scene change made by the game's own code.
public class FlowTests : GameTest
{
	static StageSlotObject Slot(int stageNum_p)
	{
		// Slots are found by their place on the map, not by stage number: in the second area Slot1
		// holds stage 31.
		return GameObject.Find("Slot" + stageNum_p).GetComponentInChildren<StageSlotObject>();
	}

	[Fact]
	public void BootLoadsTheLoadingSceneAfterHalfASecond()
	{
		LoadScene("ImmersiveModeScene");
		// The checks at 0.45 s and 0.55 s place the scene change at about half a second.
		Engine.Run(0.45f);
		Assert.Equal("ImmersiveModeScene", Application.loadedLevelName);
		Engine.Run(0.1f);
		Assert.Equal("loading", Application.loadedLevelName);
	}

	[Fact]
	public void TitleShowsTheVersionAndThenTheStartButton()
	{
		LoadScene("loading");
		// The start button is still hidden at 1.1 s and shown by 1.3 s.
		Engine.Run(1.1f);
		Assert.False(Loading.instance.btnKakaoLogin.gameObject.activeSelf);
		Assert.Equal(StandaloneManager.instance.GetVersion(), Loading.instance.lblVersion.text);
		Engine.Run(0.2f);
		Assert.True(Loading.instance.btnKakaoLogin.gameObject.activeSelf);
		Assert.Equal("btn_gamestart", Loading.instance.btnKakaoLogin.GetComponentInChildren<UISprite>().spriteName);
	}

	[Fact]
	public void StartButtonLoadsTheSaveAndShowsItsStarsOnTheMap()
	{
		// One character per stage, so stage 1 is rated 3 and stage 2 is rated 5. A head stage of 3
		// opens stage 3 and leaves stage 4 locked.
		ObscuredPrefs.SetString("STAGE_RATINGS", "35");
		ObscuredPrefs.SetInt("HEAD_STAGE", 3);
		StartToStageSelect();

		Assert.Equal("stageselect", Application.loadedLevelName);
		// One area shows 30 slots.
		Assert.Equal(30, Engine.FindActive(typeof(StageSlotObject)).Length);
		Assert.Equal("img_star_3", Slot(1).sprStar.spriteName);
		Assert.Equal("img_star_5", Slot(2).sprStar.spriteName);
		Assert.Equal("btn_stage_open", Slot(3).sprSlot.spriteName);
		Assert.Equal("btn_stage_lock", Slot(4).sprSlot.spriteName);

		// the second area's map with ratings that end before it, then with every stage unlocked
		GAME_DATA.nCurrentAreaInWorldMap = 1;
		// 30 ratings cover the whole first area, so stage 31 is open and stage 32 stays locked.
		GAME_DATA.stageRatings = new string('5', 30);
		StageSlotManager.instance.NormalStagesInit();
		Assert.Equal(new[] { 31, 32 }, new[] { Slot(1).stageNum, Slot(2).stageNum });
		Assert.Equal(new[] { "btn_stage_open", "btn_stage_lock" }, new[] { Slot(1).sprSlot.spriteName, Slot(2).sprSlot.spriteName });
		// A 31st rating gives stage 31 four stars. UnlockAllStages then opens stage 32 even though
		// it has no rating.
		GAME_DATA.stageRatings += "4";
		StageSlotManager.instance.UnlockAllStages();
		Assert.Equal(new[] { 31, 32 }, new[] { Slot(1).stageNum, Slot(2).stageNum });
		Assert.Equal(new[] { "img_star_4", "btn_stage_open" }, new[] { Slot(1).sprStar.spriteName, Slot(2).sprSlot.spriteName });
	}

	[Fact]
	public void AnOpenSlotOpensTheReadyPanelWhoseStartLoadsTheStage()
	{
		StartToStageSelect();
		Click("Slot1");
		Assert.True(StageReadySubMenu.instance.gameObject.activeInHierarchy);
		Assert.Contains("1", StageReadySubMenu.instance.labelTitle.text);

		Click("btnReadyStart");
		Engine.Run(1f);
		// The stage scene name pads the stage number to four digits.
		Assert.Equal("stage0001", Application.loadedLevelName);
		Assert.Equal(1, UISelectStageSlot.lastSelectedStageNum);
		Assert.Equal(1, StandaloneManager.instance.GetPlayCount());
	}

	[Fact]
	public void StageStartsOnItsTimelineWithTheRunnerAtTheStartZone()
	{
		StartToStageSelect();
		StandaloneManager.instance.OpenStageSlot(1);
		Click("btnReadyStart");
		// The touch-to-run panel is still hidden at 4 s and shown by 4.4 s.
		Engine.Run(4f);
		Assert.False(UIMainGame.instance.pnlTouchToRun.gameObject.activeInHierarchy);
		Engine.Run(0.4f);
		Assert.True(Player.instance.IsReady());
		Assert.True(UIMainGame.instance.pnlTouchToRun.gameObject.activeInHierarchy);
		// The last argument is the precision: the values must agree to one decimal place.
		Assert.Equal(Player.instance.nowPlayingStage.zoneStart.transform.position.x, Player.instance.transform.position.x, 1);
		Assert.NotNull(StageManager.instance);
	}

	[Fact]
	public void AClearWithSeventyStarsShowsTheSuccessPanelAndSavesTheResult()
	{
		StartToStageSelect();
		PlayStage(1);
		// 70 stars give grade 3. The head stage moves to 2, and 150 gold is earned.
		StageManager.instance.AddGettingStarNum(70);
		StageManager.instance.SendFinish(true, "STORY");
		Engine.Run(5f);

		Assert.Equal("stageselect", Application.loadedLevelName);
		Assert.True(SubPanelStageSuccess.IsOpened());
		Assert.Equal(3, PlayerInfo.lastPlayGrade);
		Assert.Equal(3, GAME_DATA.getStageRating(1));
		Assert.Equal(2, GAME_DATA.headStage);
		Assert.Equal(150, GAME_DATA.gold);

		// a restart reads the same progress back from the save
		Engine.Reset();
		StartToStageSelect();
		Assert.Equal("img_star_3", Slot(1).sprStar.spriteName);
		Assert.Equal("btn_stage_open", Slot(2).sprSlot.spriteName);
		Assert.Equal(150, GAME_DATA.gold);
	}

	[Fact]
	public void AFailedRunShowsTheFailPanelSavesNothingAndReplayOpensTheReadyPanel()
	{
		StartToStageSelect();
		PlayStage(1);
		// A failed finish changes no rating, head stage or gold.
		StageManager.instance.SendFinish(false, "STORY");
		Engine.Run(5f);

		Assert.True(SubPanelStageFail.IsOpened());
		Assert.False(SubPanelStageSuccess.IsOpened());
		Assert.Equal(0, GAME_DATA.getStageRating(1));
		Assert.Equal(1, GAME_DATA.headStage);
		Assert.Equal(0, GAME_DATA.gold);

		Click("btnRetry");
		Engine.Run(1f);
		Assert.True(StageReadySubMenu.instance.gameObject.activeInHierarchy);
		Assert.Contains("1", StageReadySubMenu.instance.labelTitle.text);
	}

	[Fact]
	public void ClearAllDataAsksFirstThenWipesTheSaveAndReloads()
	{
		ObscuredPrefs.SetString("STAGE_RATINGS", "3");
		ObscuredPrefs.SetInt("HEAD_STAGE", 2);
		StartToStageSelect();
		StandaloneManager.instance.AddGold(500);
		Click("btnScoreClear");
		// The first click only asks, so the gold and its saved key are untouched.
		Engine.Run(1f);
		Assert.Equal(500, GAME_DATA.gold);
		// ObscuredPrefs stores under its key prefix in PlayerPrefs, the JSON file of the stub.
		Assert.True(PlayerPrefs.HasKey(ObscuredPrefs.KeyPrefix + "GOLD"));

		Click("btnOk");
		Engine.Run(2f);
		Assert.Equal(0, ObscuredPrefs.GetInt("GOLD"));
		Assert.Equal("stageselect", Application.loadedLevelName);
		// the map shows the emptied save, not the progress still held in memory
		Assert.Equal("0", GameObject.Find("labelGold").GetComponent<UILabel>().text);
		Assert.Equal("img_star_0", Slot(1).sprStar.spriteName);
		Assert.Equal("btn_stage_lock", Slot(2).sprSlot.spriteName);
	}

	[Fact]
	public void EscapeOnTheMapQuits()
	{
		StartToStageSelect();
		Engine.PressKey(KeyCode.Escape);
		// Logged captures the log of one frame, and the quit shows up there as a log line.
		Assert.Contains("Application.Quit", Logged(Engine.Step));
	}
}
