using System;
using System.IO;
using UnityEngine;
using Xunit;

// Saved progress and the clear gold, through StandaloneManager as the loading scene creates it.
public class ProgressTests : GameTest
{
	static StandaloneManager Boot()
	{
		LoadScene("loading");
		Engine.Step();
		StandaloneManager.instance.SetInitDatas();
		return StandaloneManager.instance;
	}

	// a restart: every object gone, the save file read anew from disk (under another name, so nothing is cached)
	void Restart()
	{
		string copy = prefsFile + ".restart.json";
		Engine.Reset();
		File.Copy(prefsFile, copy, true);
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", copy);
	}

	[Fact]
	public void SavedProgressIsReadBackAfterARestart()
	{
		StandaloneManager sm = Boot();
		sm.AddGold(20000);
		sm.UseGold(5000);
		sm.BuyCostume("CSTM1B");
		sm.SelectCostume("CSTM1B");
		sm.ClearStage(1, 3);
		sm.ClearStage(2, 5);

		Assert.Equal(500, PlayerInfo.clearGold);
		Assert.Equal(3, GAME_DATA.headStage);
		Assert.Equal(8, GAME_DATA.getTotalStar());

		Restart();
		sm = Boot();
		Assert.Equal(15000, GAME_DATA.gold);
		Assert.Equal(3, GAME_DATA.getStageRating(1));
		Assert.Equal(5, GAME_DATA.getStageRating(2));
		Assert.Equal(3, GAME_DATA.headStage);
		Assert.Equal("CSTM1B", sm.GetNowCostume());
		Assert.True(sm.IsSelectableCostume("CSTM1B"));
		Assert.Equal(8, GAME_DATA.getTotalStar());
	}

	[Fact]
	public void ClearGoldIsHigherForANewGradeThanForARepeat()
	{
		StandaloneManager sm = Boot();
		sm.ClearStage(1, 4);
		Assert.Equal(200, PlayerInfo.clearGold);
		Assert.True(GAME_DATA.isFirstClear);
		sm.ClearStage(1, 2);
		Assert.Equal(20, PlayerInfo.clearGold);
		Assert.False(GAME_DATA.isFirstClear);
		Assert.Equal(4, GAME_DATA.getStageRating(1));
		Assert.Equal(2, GAME_DATA.headStage);
	}
}
