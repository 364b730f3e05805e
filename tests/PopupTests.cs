/*
 * Checks system popups, notices, loading overlays, audio and texts in the running game. Results
 * are read from what can be seen: label texts, sprite names, active flags, audio sources, and log
 * lines for opened URLs and quits. Timing is checked by advancing Engine.Run on both sides of a
 * transition. Tests that download first call Serve with the image host, because the stub WWW
 * reaches only mapped hosts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using Xunit;

// System popups, notices, loading overlays, sound and texts, through the prefabs and scenes the game uses.
public class PopupTests : GameTest
{
	/// <summary>
	/// The text includes its colour tag, so comparisons include it.
	/// </summary>
	static string Text() { return UISystemPopup.instance.lblPopupText.text; }

	[Fact]
	public void PopupsQueueAndRunTheirYesOrNoCallback()
	{
		string said = null;
		UISystemPopup.OpenPopup("first?", () => said = "yes", () => said = "no");
		UISystemPopup.OpenPopup("second");
		Engine.Step();
		// The popup opened last is shown first, and the earlier one waits in the queue.
		Assert.Equal("[000000]second", Text());
		Click("btnOk");
		// A click right after opening does nothing. After a second the same click closes the
		// popup.
		Assert.Equal("[000000]second", Text());
		Engine.Run(1f);
		Click("btnOk");
		Assert.Equal("[000000]first?", Text());
		Assert.Equal("Yes", UISystemPopup.instance.lblYes.text);
		// A popup given callbacks shows Yes and No and hides OK.
		Assert.False(UISystemPopup.instance.btnOk.gameObject.activeSelf);
		Engine.Run(1f);
		Click("btnNo");
		Assert.Equal("no", said);
		Assert.False(UISystemPopup.instance.gameObject.activeSelf);
		// A null callback for No is accepted.
		UISystemPopup.OpenPopup("third?", () => said = "yes", null);
		Engine.Run(1f);
		Click("btnYes");
		Assert.Equal("yes", said);
	}

	[Fact]
	public void TitleIconSizeAndDelaysShapeThePopup()
	{
		// The body is hidden at 0.5 s and shown by 1.5 s, and OK is still hidden then. OK is shown
		// by 3.5 s.
		UISystemPopup.OpenPopup("TXT", "GOLD", "gift", "s", "1:2", UISystemPopup.OK, null, null, null, null, null, null);
		UISystemPopup p = UISystemPopup.instance;
		Engine.Run(0.5f);
		Assert.False(p.windowBody.gameObject.activeSelf);
		Engine.Run(1f);
		Assert.True(p.windowBody.gameObject.activeSelf);
		Assert.Equal("img_big_gold", p.icon.spriteName);
		Assert.True(p.icon.gameObject.activeSelf);
		// Size "s" gives a 396×300 background.
		Assert.Equal(396, p.back.width);
		Assert.Equal(300, p.back.height);
		Assert.False(p.btnOk.gameObject.activeSelf);
		Engine.Run(2f);
		Assert.True(p.btnOk.gameObject.activeSelf);

		foreach(var (size, width, height) in new[] { ("700x300", 746, 450), ("L", 896, 520), ("big", 646, 370) }) {
			// Without an icon the icon is hidden. Each named size sets its own background
			// dimensions.
			UISystemPopup.OpenPopup("TXT", null, "x", size, null, UISystemPopup.OK, null, null, null, null, null, null);
			Assert.Equal(width, p.back.width);
			Assert.Equal(height, p.back.height);
			Assert.False(p.icon.gameObject.activeSelf);
		}
	}

	[Fact]
	public void ImagePopupShowsItsPictureAndCountsLinkClicks()
	{
		Serve("img.test");
		UISystemPopup.OpenPopup("IMG", "", "", "L", "", "OK:ACTION,CLOSE:CLOSE", null, null, "LINK:http://promo.test", null, "http://img.test/ad.png", null);
		Engine.Run(1f);
		UISystemPopup p = UISystemPopup.instance;
		// The texture is named after its URL, because the stub's WWW names it so.
		Assert.Equal("http://img.test/ad.png", p.image.texture.mainTexture.name);
		Assert.True(p.back_image.gameObject.activeSelf);
		Assert.False(p.line.gameObject.activeSelf);

		string log = Logged(() => Click("btnImageLink"));
		Assert.Contains("Application.OpenURL http://promo.test", log);
		Assert.Equal(2, PlayerPrefs.GetInt("LINK_CLICK_CNT"));
		// The link opens its URL but leaves the popup open. Only the close button shuts it.
		Assert.True(UISystemPopup.IsOpenPopup());
		Click("btnCloseX");
		Assert.False(UISystemPopup.IsOpenPopup());
	}

	[Fact]
	public void ServerPopupShowsOncePerDayAndRunsItsAction()
	{
		P_Popup news = new P_Popup { popupText = "news", popupButton = UISystemPopup.OK, actionType = "HELP", actionData = "http://help.test",
			options = new Dictionary<string,string> { { "OFF_CODE", "N1" } } };
		UISystemPopup.OpenPopup(news);
		Engine.Run(1f);
		// On OK, the HELP action opens its data as a URL.
		Assert.Contains("Application.OpenURL http://help.test", Logged(() => Click("btnOk")));
		Assert.False(UISystemPopup.IsOpenPopup());

		UISystemPopup.OpenPopup(news);
		// The same OFF_CODE is not shown a second time. A new code shows again.
		Assert.False(UISystemPopup.IsOpenPopup());
		news.options["OFF_CODE"] = "N2";
		UISystemPopup.OpenPopup(news);
		Assert.True(UISystemPopup.IsOpenPopup());
	}

	[Fact]
	public void NoticeFramePopupQuitsOnClose()
	{
		UISystemPopup.OpenPopup(new P_Popup { popupText = "update", popupButton = UISystemPopup.CLOSE,
			options = new Dictionary<string,string> { { "FRAME", "NOTICE" }, { "ON_CLOSE", "EXIT" } } });
		Engine.Run(1f);
		UISystemPopup p = UISystemPopup.instance;
		// The notice frame uses white text and the notice background instead of the normal one.
		Assert.Equal("[FFFFFF]update", Text());
		Assert.True(p.back_notice.gameObject.activeSelf);
		Assert.False(p.back_normal.gameObject.activeSelf);
		Assert.Contains("Application.Quit", Logged(() => Click("btnPopupClose")));
	}

	[Fact]
	public void NoticesEaseInHoldAndEaseOutOneAfterAnother()
	{
		UISystemNotify.OpenNotify(new[] { "+300", "hello" });
		UISystemNotify n = UISystemNotify.instance;
		// At 0.3 s the notice is still easing in. By 1.3 s it rests at -10, and by 2.4 s it is
		// easing out.
		Engine.Run(0.3f);
		Assert.Equal("+300", n.lblNotify.text);
		Assert.InRange(n.notifyBody.transform.localPosition.y, 30f, 50f);
		Engine.Run(1f);
		Assert.Equal(-10f, n.notifyBody.transform.localPosition.y);
		Engine.Run(1.1f);
		Assert.InRange(n.notifyBody.transform.localPosition.y, 40f, 60f);
		Engine.Run(0.5f);
		// The second notice follows the first, and the window closes after the last one.
		Assert.Equal("hello", n.lblNotify.text);
		Engine.Run(3f);
		Assert.False(n.gameObject.activeSelf);
	}

	[Fact]
	public void OverlaysHideAtStartAndTheRunnerCoversTheSceneChange()
	{
		LoadScene("loading");
		Engine.Run(0.1f);
		// All four overlays start hidden in the loading scene.
		Assert.False(UILoadingProgress.instance.gameObject.activeSelf);
		Assert.False(UILoadingProgressGameStart.instance.gameObject.activeSelf);
		Assert.False(UISystemNotify.instance.gameObject.activeSelf);
		Assert.False(UISystemPopup.instance.gameObject.activeSelf);

		Engine.Run(1.5f);
		Click("btnKakaoLogin");
		Engine.Run(0.5f);
		UILoadingProgressGameStart g = UILoadingProgressGameStart.instance;
		CharacterAnimation runner = g.playerBody.GetComponentInChildren<CharacterAnimation>();
		Assert.True(UILoadingProgressGameStart.IsNowLoading());
		// The runner is a costume with a digit from 1 to 3 and a letter from B to E, animated at
		// 2.5× speed.
		Assert.Matches("^CSTM[1-3][B-E]$", runner.name);
		Assert.Equal(2.5f, runner.skelAni.timeScale);
		// The tip is one of the seven TODAY_ texts.
		Assert.Contains(g.lblTip.text, Enumerable.Range(0, 7).Select(i => TextData.instance.GetText("TODAY_" + i)));
		Engine.Run(3f);
		Assert.Equal("stageselect", Application.loadedLevelName);
		// The same overlay object survives the scene change. Its runner is destroyed, which Unity
		// reports as equal to null.
		Assert.Same(g, UILoadingProgressGameStart.instance);
		Assert.False(g.gameObject.activeSelf);
		Assert.True(runner == null);
		// shown again while the last hide is still running: it stays
		UILoadingProgressGameStart.SetActive(true);
		Engine.Run(0.5f);
		UILoadingProgressGameStart.SetActive(false);
		Engine.Run(0.5f);
		// Showing it again 0.5 s into a hide keeps it visible and loading 2 s later.
		UILoadingProgressGameStart.SetActive(true);
		Engine.Run(2f);
		Assert.True(g.gameObject.activeSelf && UILoadingProgressGameStart.IsNowLoading());
		Assert.NotNull(g.playerBody.GetComponentInChildren<CharacterAnimation>());
		UILoadingProgressGameStart.SetActive(false);
		Engine.Run(2.5f);

		UILoadingProgress.SetActive(true);
		Transform spinner = UILoadingProgress.instance.loading.transform;
		Quaternion before = spinner.rotation;
		Engine.Run(0.2f);
		Assert.NotEqual(before, spinner.rotation);
		UILoadingProgress.SetActive(false);
		// The spinner overlay turns while shown and hides at once.
		Assert.False(UILoadingProgress.instance.gameObject.activeSelf);
	}

	[Fact]
	public void SoundsAndMusicFollowTheOptions()
	{
		StartToStageSelect();
		UIAudioManager ui = Active<UIAudioManager>();
		UIAudioManager.PlaySound(UIAudioManager.SOUND.POPUP);
		UIAudioManager.PlaySound(UIAudioManager.SOUND.STAMP);
		// The two sounds play on separate sources at the same time.
		Assert.Contains(ui.soundSource, s => s.clip != null && s.clip.name == "POPUP" && s.isPlaying);
		Assert.Contains(ui.soundSource, s => s.clip != null && s.clip.name == "STAMP" && s.isPlaying);
		UIAudioManager.PlayBGM(UIAudioManager.BGM.BGM1);
		Assert.Equal("BGM1", ui.bgmSource.clip.name);
		Assert.Equal(0.5f, ui.bgmSource.volume);
		Assert.True(ui.bgmSource.isPlaying);
		// music played again while the last one fades out keeps playing
		UIAudioManager.StopBGM();
		Engine.Run(0.3f);
		UIAudioManager.PlayBGM(UIAudioManager.BGM.BGM0);
		Engine.Run(1.2f);
		// Music restarted during a fade-out keeps full volume and does not stop.
		Assert.True(ui.bgmSource.isPlaying && ui.bgmSource.volume == 0.5f);
		UIAudioManager.StopBGM();
		Engine.Run(1.2f);
		Assert.False(ui.bgmSource.isPlaying);

		// Options set to 0 silence both sounds and music.
		PlayerPrefs.SetInt("OPTION_SOUND", 0);
		PlayerPrefs.SetInt("OPTION_BGM", 0);
		UIAudioManager.PlaySound(UIAudioManager.SOUND.START);
		UIAudioManager.PlayBGM(UIAudioManager.BGM.BGM0);
		Assert.DoesNotContain(ui.soundSource, s => s.clip != null && s.clip.name == "START");
		Assert.False(ui.bgmSource.isPlaying);
	}

	[Fact]
	public void StageMusicFadesInAndOutAndVoicesPlay()
	{
		// A head stage of 25 makes stage 25 playable later in the test.
		ObscuredPrefs.SetInt("HEAD_STAGE", 25);
		StartToStageSelect();
		PlayStage(1);
		AudioSource bgm = StageManager.instance.GetComponent<AudioSource>();
		Assert.Contains(bgm.clip.name, new[] { "BGM_01", "BGM_02", "BGM_03" });
		Assert.Equal(0.5f, bgm.volume);
		Assert.True(bgm.isPlaying);
		AudioManager.PlaySound(CharAudioManager.SOUND.JUMP);
		Assert.Contains(ResourceManager.instance.charAudio.soundSource, s => s.clip != null && s.clip.name == "JUMP" && s.isPlaying);
		StageManager.instance.ExitFromThisStage();
		// The stage music fades out within 1.3 s of leaving.
		Engine.Run(1.3f);
		Assert.False(bgm.isPlaying);

		// a stage of the second band plays one of the next three tracks
		Engine.Run(5f);
		PlayStage(25);
		// Stages from 25 on use tracks 04 to 06, while stage 1 uses 01 to 03.
		Assert.Contains(StageManager.instance.GetComponent<AudioSource>().clip.name, new[] { "BGM_04", "BGM_05", "BGM_06" });
	}

	[Fact]
	public void TextsAreFormattedAndTheFontFollowsTheLanguage()
	{
		TextData t = TextData.instance;
		Assert.Equal("Stage 7 clear!", t.GetText("STAGE_COMPLETE_TITLE", 7));
		Assert.Equal("World Map N", t.GetText("WORLDMAP", 1, "mm", "ss"));
		// A missing key returns the key itself.
		Assert.Equal("NO_SUCH_KEY", t.GetText("NO_SUCH_KEY"));

		foreach(var (language, font) in new[] { ("KOR", "NotoSansCJKkr-Bold"), ("FRA", "BaseFont"), ("ENG", null) }) {
			// The reset comes before each language is set, so every loading scene picks its font
			// afresh.
			Engine.Reset();
			TextData.language = language;
			LoadScene("loading");
			Engine.Step();
			Font f = UISystemPopup.instance.lblPopupText.trueTypeFont;
			Assert.Equal(font, f == null ? null : f.name);
		}
	}

	[Fact]
	public void TestPopupDownloadsItsImageOnStart()
	{
		Serve("office.studio.example");
		StartToStageSelect();
		// The image is downloaded during Start and has a width of 100.
		Assert.NotNull(Active<TestPopup>().myTD.texture.mainTexture);
		Assert.Equal(100, Active<TestPopup>().myTD.texture.width);
	}
}
