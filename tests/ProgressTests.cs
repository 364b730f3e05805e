using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Saved progress, remove-ads and the rewarded ad, through StandaloneManager as the loading scene creates it.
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
	public void RemoveAdsIsReadBackThroughIsRemovedAds()
	{
		StandaloneManager sm = Boot();
		Assert.False(sm.IsRemovedAds());
		sm.SetRemoveAds();
		Restart();
		Assert.True(Boot().IsRemovedAds());
	}

	[Fact]
	public void RewardedAdForGoldAddsTheAdRewardGold()
	{
		StandaloneManager sm = Boot();
		Engine.Run(0.5f);
		sm.StartAdReward(StandaloneManager.AD_REWARD.GOLD);
		Engine.Step();
		Assert.Equal(StandaloneManager.AD_REWARD_GOLD, GAME_DATA.gold);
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

	[Fact]
	public void StarsAreSummedPerWorld()
	{
		Boot();
		GAME_DATA.setLockInfoAndRateAndExtraStageData(62, null, "5".PadRight(30, '0') + "3" + "4".PadRight(29, '0') + "2", null);
		Assert.Equal(5, GAME_DATA.getTotalStarInWorld(0));
		Assert.Equal(7, GAME_DATA.getTotalStarInWorld(1));
		Assert.Equal(2, GAME_DATA.getTotalStarInWorld(2));
		Assert.Equal(14, GAME_DATA.getTotalStar());
		Assert.Equal(0, GAME_DATA.getStageRating(151));
	}

	[Fact]
	public void PricesAreParsedFromTheStandalonePriceList()
	{
		StandaloneManager sm = Boot();
		Assert.Equal(10000, GAME_DATA.priceIntDic["CSTM:CSTM1B"]["GOLD"]);
		Assert.Equal(20, GAME_DATA.priceIntDic["CSTM:CSTM3A"]["STAGE"]);
		Assert.False(GAME_DATA.IsEnoughGold(1));
		sm.AddGold(10000);
		Assert.True(GAME_DATA.IsEnoughGold(10000));
		Assert.False(GAME_DATA.IsEnoughGold(10001));
	}
}
