/*
 * Builds friend lists in GAME_DATA and checks the social panels: the boast list after a first
 * clear of stage 1, the second boast offer, the star challenge list, shoe request rows and friend
 * photos. Friend makes a user whose photo URL is on the served test host, and SetFriends replaces
 * the whole friend map. Rows reads one label per data item of a scroll list, so the checks compare
 * friend order and not pooled rows. Dispose clears the friend map, which is static, before the
 * base disposal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Xunit;

// Friend lists after a new record, boasts, the star challenge, shoe requests, scrolling lists and photo downloads.
public class SocialTests : GameTest, IDisposable
{
	static GameUser Friend(string id_p, int headStg_p, string ratings_p) { return new GameUser { userID = id_p, nickname = id_p, headStg = headStg_p, ratings = ratings_p, image_url = "http://photo.test/" + id_p + ".png" }; }
	/// <summary>
	/// ToDictionary throws on a repeated user ID, so each test gives its friends distinct IDs.
	/// </summary>
	static void SetFriends(params GameUser[] users_p) { GAME_DATA.appFriendDic = users_p.ToDictionary(u => u.userID); }
	/// <summary>
	/// Rows goes by the data length rather than by the child objects, so pooled rows that are
	/// hidden are not counted.
	/// </summary>
	static string[] Rows(ScrollViewContent content_p, Func<BaseContentItem, string> text_p) { return Enumerable.Range(0, content_p.GetDataLength()).Select(i => text_p(content_p.GetItem(i))).ToArray(); }
	static string[] BoastRows() { return Rows(SubPanelBoast.GetInstace().scrollContent, r => ((BoastListItem)r).LabelNickName.text); }

	/// <summary>
	/// The explicit interface method clears the static friend map first, then calls the inherited
	/// Dispose.
	/// </summary>
	void IDisposable.Dispose() { GAME_DATA.appFriendDic = null; Dispose(); }

	// the stage select with the success panel of a first clear of stage 1 with 3 stars, as the stage's end hands it on
	static void ClearStage1()
	{
		StartToStageSelect();
		PlayStage(1);
		StandaloneManager.instance.Finish(1, "STORY", new Dictionary<string, string> { { "RATING", "3" } }, new Dictionary<string, string>());
		// The 4 s let the success panel open before its close button is clicked.
		Engine.Run(4f);
		Click("btnSuccessClose");
	}

	[Fact]
	public void NewRecordBoastsToFriendsBelowTheNewGradeThenOffersTheNextStageBoast()
	{
		GameUser cooling = Friend("C", 1, "1");
		cooling.share_time = 600;
		// The friends' ratings for stage 1 are 1, 5, 1 and none. The new grade is 3, so B, at 5,
		// is not below it. C is left out while its share_time cooldown of 600 runs.
		SetFriends(Friend("A", 1, "1"), Friend("B", 2, "5"), cooling, Friend("D", 1, ""));
		ClearStage1();
		Assert.True(Shown(SubPanelStageClear1.GetInstace()));
		Assert.Equal("Stage 001", SubPanelStageClear1.GetInstace().labelStageNum.text);
		Click("btnClear1Boast");
		Assert.Equal("NEW_STAGERECORD", SubPanelBoast.GetInstace().boastType);
		// Only A and D stay, in the order they were added.
		Assert.Equal(new[] { "A", "D" }, BoastRows());
		Assert.False(SubPanelBoast.GetInstace().noFreind.activeSelf);
		Click("btnBoastClose");
		SubPanelStageClear2 clear2 = Active<SubPanelStageClear2>();
		Assert.True(Shown(clear2));
		Assert.Equal("MOVE_NEXTSTAGE", clear2.boastType);
		Assert.True(clear2.btnBoast.activeSelf);
		Click("btnClear2Boast");
		Assert.Equal(new[] { "A", "D" }, BoastRows());
		Click("btnBoastClose");
		Assert.False(Shown(SubPanelBoast.GetInstace()));
	}

	[Fact]
	public void NewRecordWithoutFriendsShowsTheEmptyBoastListAndNoSecondBoast()
	{
		GAME_DATA.appFriendDic = null;
		ClearStage1();
		Click("btnClear1Boast");
		Assert.Empty(BoastRows());
		Assert.True(SubPanelBoast.GetInstace().noFreind.activeSelf);
		Click("btnBoastClose");
		// With no friends, closing the boast panel opens no second boast offer.
		Assert.Null(Active<SubPanelStageClear2>());
		Assert.False(Shown(SubPanelBoast.GetInstace()));
	}

	[Fact]
	public void OneStarBoastsToFriendsBehindSkipsBlockedAndNoFriendOnTheStageHidesTheSecondBoast()
	{
		StartToStageSelect();
		StandaloneManager.instance.ClearStage(1, 5);
		StandaloneManager.instance.ClearStage(2, 1);
		GAME_DATA.lastStage = 2;
		GameUser blocked = Friend("K", 1, "");
		blocked.isKakaoBlock = true;
		// Stage 2 has a rating of 1. B is left out because its head stage is 3, and K because it
		// is blocked, so only A is listed.
		SetFriends(Friend("A", 1, "55"), Friend("B", 3, ""), blocked);
		SubPanelBoast.GetInstace().boastType = "NEW_STAGERECORD";
		SubPanelBoast.GetInstace().ShowPanel();
		Assert.Equal(new[] { "A" }, BoastRows());
		SubPanelStageClear2 clear2 = SubPanelStageClear2.GetInstace();
		clear2.boastType = "MOVE_NEXTSTAGE";
		clear2.ShowPanel();
		Assert.False(clear2.btnBoast.activeSelf);
		// No friend has a head stage of 2, so the next-stage boast hides both its button and its
		// text.
		Assert.False(clear2.labelText.gameObject.activeSelf);
		// shown again once a friend is on the stage
		clear2.HidePanel();
		SetFriends(Friend("E", 2, ""));
		clear2.ShowPanel();
		Assert.True(clear2.btnBoast.activeSelf && clear2.labelText.gameObject.activeSelf);
	}

	[Fact]
	public void StarChallengeListsTheReachedStagesBelowFiveStarsAndTryCloses()
	{
		StartToStageSelect();
		StandaloneManager sm = StandaloneManager.instance;
		// The ratings are 5, 3, 5 and 1, and stage 5 is reached but not played.
		sm.ClearStage(1, 5); sm.ClearStage(2, 3); sm.ClearStage(3, 5); sm.ClearStage(4, 1);
		SubPanelStarChallenge panel = SubPanelStarChallenge.GetInstace();
		panel.Init();
		panel.ShowPanel();
		// The list holds the reached stages under five stars: 2 with 3, 4 with 1, and 5 with none.
		Assert.Equal(new[] { "2", "4", "5" }, Rows(panel.scrollContent, r => ((StarChallengeListItem)r).LabelStageNum.text));
		StarChallengeListItem row = (StarChallengeListItem)panel.scrollContent.GetItem(0);
		Assert.Equal(new[] { true, true, true, false, false }, row.star.Select(s => s.activeSelf));
		// 5 + 3 + 5 + 1 = 14 stars, out of 5 stages × 5 = 25.
		Assert.Equal("14/25", panel.labelNumOfStar.text);
		sm.ClearStage(2, 5);
		panel.RefreshSubPanel();
		Assert.Equal(2, panel.scrollContent.GetDataLength());
		// After stage 2 reaches five stars, the list shrinks to two rows, and the pooled row left
		// over is hidden as well.
		Assert.Equal(2, panel.scrollContent.GetComponentsInChildren<StarChallengeListItem>().Count(r => r.gameObject.activeSelf));
		Engine.Step();
		Click("btnTry");
		Assert.False(Shown(panel));
	}

	/// <summary>
	/// One row spec: the time button has a child Label, and the photo object holds the texture.
	/// </summary>
	const string ShoeRow = "{ \"labelNickname\": {}, \"btnRequest\": {}, \"btnRequestDis\": {}, \"btnTime\": { \"+Label\": { \"type\": \"UILabel\" } }, \"background\": {}, \"myPd\": { \"texture\": {} } }";

	[Fact]
	public void ShoeRequestRowsShowRequestCooldownOrBlockedUntilTheCooldownEnds()
	{
		// The item prefab is a group of two rows, so each data item is a GameUserGroup of two
		// users.
		ScrollViewContent list = Prefab.Build(JsonDocument.Parse("{ \"components\": [\"CustomScrollView\", \"UIPanel\"], \"scrollView\": \".\", \"itemPrefab\": { \"type\": \"PesterShoesListItmeGroup\", \"itemList\": [" + ShoeRow + "," + ShoeRow + "] } }").RootElement, "ShoeList", typeof(ScrollViewContent)).GetComponent<ScrollViewContent>();
		GameUser ready = Friend("A", 1, ""), waiting = Friend("B", 1, ""), blocked = Friend("C", 1, "");
		// A cooldown of 3725 s shows as 1:02:05 at first, and the check allows a second to pass.
		waiting.requestShoe_time = 3725;
		blocked.isBlockMessage = true;
		SetFriends(ready, waiting, blocked);
		// A null user in a group leaves that slot inactive.
		list.setData(new List<object> { new GameUserGroup { gameUserArr = new[] { ready, waiting } }, new GameUserGroup { gameUserArr = new GameUser[] { blocked, null } } });
		Engine.Step();
		PesterShoesListItem[] a = ((PesterShoesListItmeGroup)list.GetItem(0)).itemList, b = ((PesterShoesListItmeGroup)list.GetItem(1)).itemList;
		Assert.True(a[0].btnRequest.activeSelf);
		Assert.False(a[1].btnRequest.activeSelf);
		Assert.StartsWith("1:02:0", a[1].btnTime.transform.FindChild("Label").GetComponent<UILabel>().text);
		Assert.True(b[0].btnRequestDis.activeSelf);
		Assert.Equal("img_box_user2", b[0].background.spriteName);
		Assert.False(b[1].isActive);
		Assert.Equal(3, a[0].myPd.texture.depth);
		// Moving the update time back 3726 s puts the cooldown one second past its end, so on the
		// next frame the request button comes back and the timer hides.
		waiting.updatedTime = waiting.updatedTime.AddSeconds(-3726);
		Engine.Step();
		Assert.True(a[1].btnRequest.activeSelf);
		Assert.False(a[1].btnTime.activeSelf);
	}

	[Fact]
	public void PhotosLoadIntoTheirTextureAFailureLeavesThePlaceholderAndADragEndAsksAgain()
	{
		Serve("photo.test");
		GameUser missing = Friend("M", 1, "1");
		missing.image_url = "http://photo.test/missing.png";
		GameUser unmapped = Friend("U", 1, "1");
		unmapped.image_url = "http://elsewhere.example/u.png";
		// The first photo is served. Missing is asked for on the served host and fails, and the
		// unmapped host is never served, so those two keep the placeholder.
		SetFriends(Friend("A", 1, "1"), missing, unmapped);
		ClearStage1();
		Click("btnClear1Boast");
		Engine.Step();
		BoastListItem[] rows = Enumerable.Range(0, 3).Select(i => (BoastListItem)SubPanelBoast.GetInstace().scrollContent.GetItem(i)).ToArray();
		Assert.Equal(new[] { true, false, false }, rows.Select(r => r.myPd.texture.mainTexture != null));
		int asked = requests.Count(r => r.StartsWith("/missing.png "));
		// A tiny momentum lets the scroll view settle within a second, and ending that drag
		// requests the failed photo once more.
		SubPanelBoast.GetInstace().scrollContent.scrollView.currentMomentum = new Vector3(0f, 0.01f, 0f);
		Engine.Run(1f);
		Assert.Equal(asked + 1, requests.Count(r => r.StartsWith("/missing.png ")));
	}
}
