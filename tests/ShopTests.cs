/*
 * Plays the shop, ad, character, costume and booster paths from the stage select map, then checks
 * gold, rubies, saved prefs and which buttons exist. The store is driven through
 * UM_InAppPurchaseManager's TestConnect and TestPay, and ads through UM_AdManager's events, so a
 * click on a paid slot counts only once TestPay reports the payment. Progress is seeded with Save
 * before StartToStageSelect, and Clear plays a stage from the map to its result panel. Widgets are
 * found by GameObject name, so a renamed object makes Label or In throw rather than fail an
 * assertion.
 */
using System;
using System.Linq;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using Xunit;

// Shop, billing, rewarded and interstitial ads, characters, costumes and boosters.
public class ShopTests : GameTest
{
	static SubPanelShop Shop { get { return SubPanelShop.instance; } }
	static string Label(string name_p) { return GameObject.Find(name_p).GetComponent<UILabel>().text; }
	/// <summary>
	/// The tests use this to tell which of two alternative slots or buttons is present.
	/// </summary>
	static bool On(string name_p) { return GameObject.Find(name_p) != null; }
	static T In<T>(GameObject go_p, string name_p) { return go_p.transform.FindChild(name_p).GetComponent<T>(); }

	static void OpenShop()
	{
		StartToStageSelect();
		SubPanelShop.OpenShop_GOLD();
		Engine.Step();
	}

	// a stage played from the map and finished with that many stars
	static void Clear(int stageNum_p, int stars_p)
	{
		// stars_p is a count of stars collected in the run, not a rating; the 5 s of frames carry
		// the finish through to its result panel.
		PlayStage(stageNum_p);
		StageManager.instance.AddGettingStarNum(stars_p);
		StageManager.instance.SendFinish(true, "STORY");
		Engine.Run(5f);
	}

	/// <summary>
	/// Writes the head stage and one rating digit per stage; tests call it before
	/// StartToStageSelect. For example, Save(61, new string('5', 60)) gives 60 stages of 5 stars,
	/// 300 in all.
	/// </summary>
	static void Save(int headStage_p, string ratings_p)
	{
		ObscuredPrefs.SetInt("HEAD_STAGE", headStage_p);
		ObscuredPrefs.SetString("STAGE_RATINGS", ratings_p);
	}

	[Fact]
	public void GoldShopShowsFixedPricesAndTheRemoveAdsSlotInPlaceOfTheFreeOne()
	{
		OpenShop();
		Assert.True(SubPanelShop.IsOpened());
		Assert.Equal("Shop", Shop.lblTitle.text);
		// With no store connected, the prices are fixed, the free slot items2 is absent, and the
		// remove-ads slot items3 stands at its height.
		Assert.Equal(new[] { "US$0.99", "US$9.99", "Free", "US$1.99" }, Shop.items.Select(i => i.lblPrice.text));
		Assert.Equal("Remove ads", Shop.items[3].lblAmount.text);
		Assert.True(!On("items2") && On("items3"));
		Assert.Equal(Shop.items[2].transform.position.y, Shop.items[3].transform.position.y);
	}

	[Fact]
	public void BackClosesTheShopInAStageBeforeThePause()
	{
		StartToStageSelect();
		PlayStage(1);
		UILoadingProgress.SetActive(false); // SystemPopupCreateManager hides it once a process (static flag)
		SubPanelShop.OpenShop_GOLD();
		Engine.Step();
		Assert.True(SubPanelShop.IsOpened());
		// One Escape press closes only the shop; the pause popup behind it stays shut.
		Engine.PressKey(KeyCode.Escape);
		Engine.Step();
		Assert.False(SubPanelShop.IsOpened());
		Assert.False(UIMainGame.instance.popupPause.body.gameObject.activeInHierarchy);
	}

	[Fact]
	public void UnpaidBillingAddsNothing()
	{
		OpenShop();
		Click("items0");
		Click("items1");
		Click("items3");
		Assert.Equal(0, GAME_DATA.gold);
		Assert.False(StandaloneManager.instance.IsRemovedAds());
		Assert.False(UM_InAppPurchaseManager.Client.IsConnected);
	}

	[Fact]
	public void PaidPurchasesAddGoldOrRemoveAdsAndRemoveAdsIsRestoredOnConnect()
	{
		StartToStageSelect();
		// A store product replaces its slot's fixed price, printed without the space: "₩ 1,100"
		// becomes "₩1,100".
		UM_InAppPurchaseManager.InAppProducts.Add(new UM_InAppProduct("wa_gold_10000", "₩ 1,100", 1100f, "KRW"));
		UM_InAppPurchaseManager.TestConnect();
		SubPanelShop.OpenShop_GOLD();
		Assert.Equal("₩1,100", Shop.items[0].lblPrice.text);

		// The click alone adds nothing; the two payments bring gold to 130,000, which the shop
		// prints with separators and the map label prints without.
		Click("items0");
		Assert.Equal(0, GAME_DATA.gold);
		UM_InAppPurchaseManager.TestPay("wa_gold_10000");
		UM_InAppPurchaseManager.TestPay("wa_gold_120000");
		Assert.Equal(130000, GAME_DATA.gold);
		Assert.Equal("130,000", Shop.lblGold.text);
		Assert.Equal("130000", Label("labelGold"));

		// Removing ads swaps the slots back: the free slot shows and the remove-ads slot goes.
		UM_InAppPurchaseManager.TestPay("wa_adremove");
		Assert.True(StandaloneManager.instance.IsRemovedAds());
		Assert.True(On("items2") && !On("items3"));

		// With the saved flag cleared, connecting again restores remove-ads from the store.
		ObscuredPrefs.SetBool("REMOVE_ADS", false);
		UM_InAppPurchaseManager.TestConnect();
		Assert.True(StandaloneManager.instance.IsRemovedAds());
	}

	[Fact]
	public void TheFreeSlotPaysTheAdRewardAndRefreshesShopAndMap()
	{
		OpenShop();
		UM_InAppPurchaseManager.TestPay("wa_adremove");
		// items2 is present only once ads are removed; clicking it pays AD_REWARD_GOLD, 300, to
		// both gold labels and shows a "+300" notice.
		Click("items2");
		Assert.Equal(StandaloneManager.AD_REWARD_GOLD, GAME_DATA.gold);
		Assert.Equal("300", Shop.lblGold.text);
		Assert.Equal("300", Label("labelGold"));
		Assert.Equal("+300", Label("lblNotify"));
	}

	[Fact]
	public void DuplicateButtonPaysTheClearGoldAgainOnlyOnce()
	{
		StartToStageSelect();
		// Stage 1 with 100 stars pays 500 clear gold. The duplicate button pays it once more, and
		// a second click pays nothing because the button is then disabled.
		Clear(1, 100);
		Assert.Equal(500, GAME_DATA.gold);
		Click("btnDuplicate");
		Click("btnDuplicate");
		Assert.Equal(1000, GAME_DATA.gold);
		Assert.Contains("500", Label("lblPopupText"));
		Assert.False(SubPanelStageSuccess.instance.btnDuplicate.isEnabled);
	}

	[Fact]
	public void ContinueByAdRevivesTheRunner()
	{
		StartToStageSelect();
		PlayStage(1);
		Program.Send("btnScreen", "OnPress", true);
		Program.Send("btnScreen", "OnPress", false);
		// After a touch on the screen, this steps up to 800 frames (20 s) until the continue-by-ad
		// button exists.
		for(int i = 0; i < 800 && !On("btnContinueAds"); i++) Engine.Step();
		Click("btnContinueAds");
		Assert.False(UIMainGame.instance.popupContinue.gameObject.activeSelf);
		Assert.Equal(1, StageManager.instance.continueNum);
		Assert.True(Player.instance.IsLive() && !Player.instance.IsPreDie() && !Player.instance.IsDie());
	}

	[Fact]
	public void AClearPastStageFiveBelowFiveStarsShowsAnInterstitialAndLoadsTheNext()
	{
		// Head stage 6 with five ratings of 3 opens stage 6. Clearing it with 70 stars closes one
		// interstitial, loads the next within 1 s, and shows remove-ads in place of duplicate.
		Save(6, "33333");
		StartToStageSelect();
		int closed = 0, loaded = 0;
		UM_AdManager.OnInterstitialClosed += () => closed++;
		UM_AdManager.OnInterstitialLoaded += () => loaded++;
		Clear(6, 70);
		Assert.Equal(1, closed);
		Engine.Run(1f);
		Assert.Equal(1, loaded);
		Assert.True(On("btnRemoveAds") && !On("btnDuplicate"));
		StandaloneManager sm = StandaloneManager.instance;
		// Neither stage 5, which is not past five, nor a five-star clear shows another
		// interstitial.
		sm.CheckAdNonReward(5, 3);
		sm.CheckAdNonReward(6, 5);
		Assert.Equal(1, closed);

		// Once remove-ads is bought from the result panel, its button is disabled, and even a
		// qualifying clear (6, 3) shows no interstitial.
		UM_InAppPurchaseManager.TestConnect();
		Click("btnRemoveAds");
		UM_InAppPurchaseManager.TestPay("wa_adremove");
		Assert.False(SubPanelStageSuccess.instance.btnRemoveAds.isEnabled);
		sm.CheckAdNonReward(6, 3);
		Assert.Equal(1, closed);
	}

	[Fact]
	public void OwnedCharactersAreSelectedAndTheChoiceIsKept()
	{
		StartToStageSelect();
		SubPanelCharacterChange.GetInstace().ShowPanel();
		Assert.True(On("selectedCHAR1") && On("selectCHAR2") && On("selectCHAR3") && !On("buyCHAR2"));
		// each row shows its own character's HP and skill line
		CharacterShopListItem[] rows = SubPanelCharacterChange.instance.items;
		Assert.Equal(new[] { "100", "120", "140" }, rows.Select(r => r.labelHp.text));
		Assert.Equal(3, rows.Select(r => r.labelSkill.text).Where(t => !string.IsNullOrEmpty(t)).Distinct().Count());

		// a character whose costume is not owned yet is not put in use
		Click("selectCHAR3");
		Click("btnCharClose");
		Assert.Equal("CSTM1A", ObscuredPrefs.GetString("COSTUME"));
		Assert.Equal("CHAR1", GAME_DATA.gameOptions["USING_CHAR"]);

		StandaloneManager.instance.BuyCostume("CSTM2A");
		SubPanelCharacterChange.GetInstace().ShowPanel();
		// With CSTM2A bought, selecting CHAR2 puts it in use at once and moves the selected mark.
		Click("selectCHAR2");
		Assert.Equal("CHAR2", GAME_DATA.gameOptions["USING_CHAR"]);
		Assert.True(On("selectedCHAR2") && On("selectCHAR1") && !On("selectedCHAR1"));
		Click("btnCharClose");
		Assert.Equal("CSTM2A", ObscuredPrefs.GetString("COSTUME"));
	}

	[Fact]
	public void AnUnownedCharacterShowsPriceAndBonusAndIsBoughtWithRubies()
	{
		StartToStageSelect();
		// Removing CHAR3 from the owned map turns its row into a 120-ruby buy with a 20,000 gold
		// bonus. The first buy click does nothing; with exactly 120 rubies the buy leaves 0, pays
		// the bonus and turns the row to select.
		GAME_DATA.C_CharacterDatas.Remove("CHAR3");
		SubPanelCharacterChange.GetInstace().ShowPanel();
		CharacterShopListItem row = SubPanelCharacterChange.instance.items[2];
		Assert.True(On("buyCHAR3") && !On("selectCHAR3"));
		Assert.Equal("120", row.labelPrice.text);
		Assert.Equal("20,000", row.lblBonus.text);

		Click("buyCHAR3");
		Assert.Equal("120", Label("lblPrice"));
		Click("btnCharBuy");
		Assert.False(GAME_DATA.C_CharacterDatas.ContainsKey("CHAR3"));
		GAME_DATA.ruby = 120;
		Click("btnCharBuy");
		Assert.Equal(0, GAME_DATA.ruby);
		Assert.Equal(20000, GAME_DATA.gold);
		Assert.True(On("selectCHAR3") && !On("buyCHAR3"));
	}

	[Fact]
	public void CostumesShowTheirPriceKindAreBoughtWithEnoughGoldAndTheChoiceIsKept()
	{
		StartToStageSelect();
		SubPanelsManager.instance.OpenCostumePanel();
		Func<string, string> price = code => In<UILabel>(GameObject.Find(code), "lblPrice").text;
		// Owned CSTM1A shows no price, and each of the others shows the kind it is bought or
		// unlocked by: gold, stars or a stage.
		Assert.Equal(new[] { "", "GOLD 10,000", "STAR 300", "STAGE 10" }, new[] { "CSTM1A", "CSTM1B", "CSTM1C", "CSTM2A" }.Select(price));

		// Neither click buys anything at first. After 12,000 gold is added, a click buys CSTM1B
		// for 10,000, leaving 2,000, without putting it in use; a second click selects it.
		Click("CSTM1B");
		Click("CSTM1C");
		Assert.False(StandaloneManager.instance.IsSelectableCostume("CSTM1B") || StandaloneManager.instance.IsSelectableCostume("CSTM1C"));
		StandaloneManager.instance.AddGold(12000);
		Click("CSTM1B");
		Assert.Equal(2000, GAME_DATA.gold);
		Assert.Equal("2000", Label("labelGold"));
		Assert.Equal("", price("CSTM1B"));
		Assert.Equal("CSTM1A", StandaloneManager.instance.GetNowCostume());
		Click("CSTM1B");
		Assert.True(GameObject.Find("CSTM1B").transform.FindChild("selected").gameObject.activeSelf);
	}

	[Fact]
	public void ClearingStageTenUnlocksItsCostumeWithAPreviewToShare()
	{
		// Nine ratings of 3 and head stage 10 open stage 10. Clearing it unlocks CSTM2A, and
		// closing the result opens a preview with that costume's model under CharAnimCamera.
		Save(10, "333333333");
		StartToStageSelect();
		Clear(10, 70);
		Click("btnSuccessClose");
		Assert.True(SubPanelCharacterPreview.IsOpened());
		Assert.Equal("You got Ryan!", SubPanelCharacterPreview.GetInstace().lblTitle.text);
		Assert.True(StandaloneManager.instance.IsSelectableCostume("CSTM2A"));
		Transform camera = GameObject.Find("CharAnimCamera").transform;
		Assert.NotNull(camera.FindChild("CSTM2A"));

		// OK's share call shows in the console output, and closing the preview removes its model
		// from the camera.
		Assert.Contains("AndroidSocialGate.StartShareIntent", Logged(() => Click("btnOK")));
		Click("btnClose");
		Assert.False(SubPanelCharacterPreview.IsOpened());
		Assert.Equal(0, camera.childCount);
	}

	[Fact]
	public void ThreeHundredStarsUnlockTheStarCostumeAfterAnyClear()
	{
		// 60 fives already make 300 stars, so any clear, here stage 1, unlocks the star costume
		// CSTM1C.
		Save(61, new string('5', 60));
		StartToStageSelect();
		Clear(1, 70);
		Click("btnSuccessClose");
		Assert.True(StandaloneManager.instance.IsSelectableCostume("CSTM1C"));
		Assert.Equal("You got Adventurer Chloe!", SubPanelCharacterPreview.GetInstace().lblTitle.text);
	}

	[Fact]
	public void BoosterPopupShowsItsTiersBuysGoldAtOnceAndAsksForRubies()
	{
		StartToStageSelect();
		Click("Slot1");
		PurchaseBoosterPopup popup = PurchaseBoosterPopup.GetInstace();
		popup.Init();
		popup.ShowPanel("MAGNET", 5);
		// MAGNET's three tiers cost gold, and only the third carries a bonus; purchase1 buys at
		// once and moves the popup off screen to x -3000.
		Assert.Equal(new[] { "400", "2000", "4000" }, popup.btnBuy.Select(b => In<UILabel>(b, "Label_price").text));
		Assert.Equal("ibtn_buybooster_gold", In<UISprite>(popup.btnBuy[0], "Sprite").spriteName);
		Assert.Equal(new[] { false, false, true }, popup.btnBuy.Select(b => b.transform.FindChild("bonus").gameObject.activeSelf));
		popup.purchase1();
		Assert.Equal(-3000f, popup.transform.localPosition.x);

		// POTION's tiers cost rubies, so purchase5 keeps the popup in place with a question, and
		// btnYes then moves it off screen.
		popup.ShowPanel("POTION", 5);
		Assert.Equal("ibtn_buybooster_ruby", In<UISprite>(popup.btnBuy[1], "Sprite").spriteName);
		popup.purchase5();
		Engine.Run(1f);
		Assert.Equal(0f, popup.transform.localPosition.x);
		Click("btnYes");
		Assert.Equal(-3000f, popup.transform.localPosition.x);

		popup.ShowPanel("SHIELD", 5);
		Click("btnOpenShop_gold");
		Assert.True(SubPanelShop.IsOpened());
	}
}
