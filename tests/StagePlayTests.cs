/*
 * Plays stage 1 from the stage select and drives the runner with screen presses and engine steps.
 * Put builds a hurdle from a JSON spec written with single quotes, adds it under the playing stage
 * at a local position, and its FieldCollider children report entries to it. Helpers read the
 * runner's position, the hearts, the stars and the HUD, and RunUntil steps frames until a
 * condition holds. Tests check jumps, items, hazards, continues, carriers, zones, pause and the
 * stage end.
 */
using System;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Xunit;

// Stage 1 played from the stage select; hurdles are built beside the runner as a scene holds them.
public class StagePlayTests : GameTest
{
	static Player P { get { return Player.instance; } }
	static UIMainGame Hud { get { return UIMainGame.instance; } }
	static void Play() { StartToStageSelect(); PlayStage(1); }
	static void Press(bool on_p) { Program.Send("btnScreen", "OnPress", on_p); }
	static void Touch() { Press(true); Press(false); }
	/// <summary>
	/// Stops after 1000 frames so that a condition that never holds cannot hang the run; the
	/// following assert then fails.
	/// </summary>
	static void RunUntil(Func<bool> done_p) { for(int i = 0; i < 1000 && !done_p(); i++) Engine.Step(); }
	static bool On(GameObject go_p) { return go_p.activeInHierarchy; }
	static int Stars() { return StageManager.instance.GetGettingStarNum(); }
	/// <summary>
	/// Each shown heart sprite is cut to the part after its first 15 characters, for example 01 or
	/// 02.
	/// </summary>
	static string[] Hearts() { return Hud.pnlLifes.Where(l => On(l.gameObject)).Select(l => l.spriteName.Substring(15)).ToArray(); }
	/// <summary>
	/// Steps 20 frames and keeps the highest y, which gives the peak of a jump that starts on this
	/// frame.
	/// </summary>
	static float Top() { float top = 0; for(int i = 0; i < 20; i++) { Engine.Step(); top = Math.Max(top, P.y); } return top; }

	// a trigger box reporting to its hurdle
	static string TriggerBox(string type_p, float w_p, float h_p, float x_p = 0, float y_p = 0, string name_p = "col")
	{
		// The leading comma lets the box be appended to a spec. The + prefix marks a named child,
		// and the quotes are single until Put replaces them.
		return $",'+{name_p}':{{'type':'FieldCollider','components':['BoxCollider2D'],'isTrigger':true,'hitType':'{type_p}','size':[{w_p},{h_p}],'position':[{x_p},{y_p}]}}";
	}

	// a hurdle from a prefab spec (' for "), placed in the playing stage
	static GameObject Put(string type_p, string spec_p, float x_p, float y_p = 0)
	{
		GameObject go = Prefab.Build(JsonDocument.Parse($"{{'type':'{type_p}'{spec_p}}}".Replace('\'', '"')).RootElement, type_p);
		go.transform.parent = P.nowPlayingStage.transform;
		go.transform.localPosition = new Vector3(x_p, y_p, 0);
		return go;
	}

	static void Item(string kind_p, float x_p)
	{
		Put("Item", $",'kind':'{kind_p}','sec':5,'itemBody':{{}},'sr':{{'type':'SpriteRenderer'}},'items':['a','b','c','d','e'],'eff':{{'type':'EffectLoader'}}" + TriggerBox("HIT", 1, 1, 0, .5f), x_p);
	}

	/// <summary>
	/// The START box sits 4 units before the ball and is 6 tall, so the runner sets the ball off
	/// before reaching its HIT box.
	/// </summary>
	static GameObject FireBall(float x_p) { return Put("FireBall", ",'eff':{'type':'EffectLoader'}" + TriggerBox("HIT", 1, 1, 0, .5f) + TriggerBox("START", 1, 6, -4, 0, "start"), x_p); }

	/// <summary>
	/// The second body, the treasure and the map start inactive with their own rigidbodies, which
	/// the crow names through the RB fields.
	/// </summary>
	const string CROW = ",'skelAni':{'type':'SkeletonAnimation'},'skelAni2':{'type':'SkeletonAnimation'},'aniBody':{},'aniBody2':{'active':false,'components':['Rigidbody2D']},'bodyRB':'aniBody2','treasureBody':{'active':false,'components':['Rigidbody2D']},'treasureRB':'treasureBody','mapBody':{'active':false,'components':['Rigidbody2D']},'mapRB':'mapBody','particle':{'type':'ParticleSystem'}";

	[Fact]
	public void TouchStartsTheRunAndJumpsAndTheHudShowsStageLivesDistanceTimeAndStars()
	{
		StartToStageSelect();
		StandaloneManager.instance.OpenStageSlot(1);
		Engine.Step();
		Click("btnReadyStart");
		// These options turn on the play timer and a second life, which is why two hearts show.
		PlayerInfo.gameOption["PLAY_SEC"] = PlayerInfo.gameOption["LIFE1"] = "Y";
		Engine.Run(6f);
		Assert.True(P.IsReady() && On(Hud.pnlTouchToRun.gameObject));
		Touch();
		Engine.Run(2.2f);
		Assert.False(P.IsReady() || On(Hud.pnlTouchToRun.gameObject));
		Assert.Equal("1", Hud.lblStage.text);
		Assert.Equal(new[] { "01", "01" }, Hearts());
		// The bar runs from -200 to 200 over 115 units, so a runner at x 57.5 sits at 0.
		Assert.Equal(-200 + P.x / 115 * 400, Hud.distance.playerIcon.transform.localPosition.x, 0);
		Hud.distance.RefreshBoss(30, 120); // a boss a quarter of the way: on the bar as the runner is
		// 30 of 120 is a quarter, and -200 + 0.25 × 400 gives -100.
		Assert.Equal(-100, Hud.distance.bossIcon.transform.localPosition.x, 0);
		Assert.True(PlayerInfo.lastStagePlaySec > 2);
		Assert.Equal($"00:{PlayerInfo.lastStagePlaySec:D2}", Hud.lblTime.text);
		Assert.Equal(Stars() + "/75", Hud.lblGotStarNum.text);
		Assert.Contains(Enumerable.Range(0, 20), i => { Engine.Step(); return Hud.getStarEndObject.transform.localScale.x > 1; });
		Touch();
		// A single jump peaks between 2.5 and 3 units.
		Assert.InRange(Top(), 2.5f, 3);
		Assert.Equal(2, StageManager.instance.touchNumUseful);
		// The two touches, each a press and a release, count as 4 in total, of which 2 are useful.
		Assert.Equal(4, StageManager.instance.touchNumTotal);
		// the grade bands begin at 40, 70, 95 and 100 stars
		string grades = "";
		foreach(int n in new[] { 39 - Stars(), 1, 29, 1, 24, 1, 4, 1 }) {
			StageManager.instance.AddGettingStarNum(n);
			// Character 16 of the sprite name is the grade digit. The totals pass 39, 40, 69, 70,
			// 94, 95, 99 and 100, which give 1 2 2 3 3 4 4 5.
			grades += Hud.pnlScoreGrade.spriteName[16];
		}
		Assert.Equal("12233445", grades);
	}

	[Fact]
	public void TheEndZoneOver70StarsFinishesWithRating3()
	{
		Play();
		Touch();
		Engine.Run(5.5f);
		Touch();
		RunUntil(() => P.IsComplete());
		Assert.InRange(Stars(), 70, 75);
		EndZone end = Active<EndZone>();
		Engine.Run(1f);
		// After the run completes, the camera comes to rest on the end zone.
		Assert.Equal(end.transform.position.x, CameraTracker.mainCamera.transform.position.x, 1);
		Assert.Equal(2, end.boxBody.transform.childCount + end.coinBody.transform.childCount);
		Engine.Run(4f);
		// The success panel and a rating of 3 come about 5 s after the end.
		Assert.Equal("3", GAME_DATA.stageResult["RATING"]);
		Assert.Equal(3, GAME_DATA.getStageRating(1));
		Assert.True(SubPanelStageSuccess.IsOpened());
	}

	[Fact]
	public void AFireballHitWithOneLifeOpensContinueAndGoldRevivesAtTheCheckpoint()
	{
		Play();
		CheckPoint cp = Active<CheckPoint>();
		Touch();
		RunUntil(() => CheckPoint.lastCheckPointNum == 1);
		int got = Stars();
		Assert.True(On(cp.checkOnBody) && On(Hud.distance.checkPointIcon));
		RunUntil(() => P.IsPreDie());
		Assert.Equal("FIREBALL", PlayerInfo.lastDamageReason);
		// A continue costs 1,500 gold.
		Assert.Equal("1,500", Hud.popupContinue.lblGold.text);
		Click("btnContinueGold");
		// With too little gold, the click leaves the popup open.
		Assert.True(On(Hud.popupContinue.gameObject));
		StandaloneManager.instance.AddGold(1600);
		Click("btnContinueGold");
		Engine.Step();
		// The gold starts at 0 here, so 1600 - 1500 leaves 100.
		Assert.Equal(100, GAME_DATA.gold);
		Assert.True(P.IsReady() && !On(Hud.popupContinue.gameObject));
		Assert.Equal(cp.transform.position.x, P.x, 1);
		Assert.Equal(1, StageManager.instance.continueNum);
		Engine.Run(1.5f);
		// what was taken since the flag is back (the star at the flag is taken again)
		Assert.Equal(got + 1, Stars());
		// Only the 38 stars past x 41 are shown again.
		Assert.Equal(38, P.nowPlayingStage.GetComponentsInChildren<Item_Star>().Count(st => st.transform.position.x > 41 && On(st.itemBody)));
	}

	[Fact]
	public void AnAdRevivesAtTheStartAndGivingUpFails()
	{
		Play();
		FireBall(8);
		// The runner has a single life, so the first ball ends the run.
		FireBall(20);
		Touch();
		RunUntil(() => P.IsPreDie());
		int got = Stars();
		Click("btnContinueAds");
		Engine.Step();
		Assert.True(P.IsReady());
		// The runner returns to the stage start at x 0, as no checkpoint has been reached.
		Assert.Equal(0, P.x, 1);
		// nothing is restored before the first checkpoint
		Assert.Equal(got, Stars());
		Touch();
		RunUntil(() => P.IsPreDie());
		Click("btnClose");
		Engine.Run(3f);
		// Giving up ends with a rating of 0 and the fail panel.
		Assert.Equal("0", GAME_DATA.stageResult["RATING"]);
		Assert.True(SubPanelStageFail.IsOpened());
	}

	[Fact]
	public void ItemsGiveALifeAStrongSpeedAndAMagnetTillTheRemoveZone()
	{
		Play();
		Item("LIFE", 2);
		Item("BOOSTER", 4);
		Item("MAGNET", 6);
		GameObject star = Put("Item_Star", ",'itemBody':{}" + TriggerBox("HIT", .8f, .8f), 14, 4);
		GameObject ball = FireBall(24);
		Put("ItemRemoveZone", TriggerBox("HIT", 1, 6), 30);
		Touch();
		Engine.Run(.8f);
		// The life item fills the second heart.
		Assert.Equal(new[] { "01", "01" }, Hearts());
		float x = P.x;
		Engine.Run(.5f);
		// Under the booster the runner covers 7.5 to 9 units in 0.5 s. After the remove zone it
		// covers 5 to 6, which is the plain speed.
		Assert.InRange(P.x - x, 7.5f, 9f);
		Engine.Run(.5f);
		// The magnet pulls in the star 4 units above the ground before the runner passes under it.
		Assert.False(On(star.GetComponent<Item_Star>().itemBody));
		RunUntil(() => P.x > 31);
		// The strong runner destroys the ball and keeps both lives.
		Assert.False(ball.activeSelf);
		Assert.Equal(2, P.GetLifeNum());
		// The remove zone ends the booster and the magnet.
		Assert.False(P.IsStrong() || P.itemStatusManager.IsMagnet());
		x = P.x;
		Engine.Run(.5f);
		Assert.InRange(P.x - x, 5, 6);
	}

	[Fact]
	public void HazardsTakeALifeAndTheLastOpensTheContinuePopup()
	{
		Play();
		Item("LIFE", 2);
		// The START box, 4 units before the IceVolt, shows its body before the HIT box is reached.
		GameObject ice = Put("IceVolt", ",'aniBody':{},'skelAni':{'type':'SkeletonAnimation'},'eff':{'type':'EffectLoader'},'trigger':'start'" + TriggerBox("HIT", 1, 2, 0, 1) + TriggerBox("START", 1, 6, -4, 0, "start"), 12);
		Put("CustomObject", TriggerBox("HIT", 1, 2, 0, 1), 40);
		Touch();
		RunUntil(() => P.x > 8.5f);
		Assert.True(On(ice.GetComponent<IceVolt>().aniBody));
		RunUntil(() => P.GetLifeNum() < 2);
		Assert.Equal("ICEVOLT", PlayerInfo.lastDamageReason);
		// The first hit costs one life, so the second heart changes sprite and the runner keeps
		// running.
		Assert.Equal(new[] { "01", "02" }, Hearts());
		Assert.False(P.IsPreDie());
		RunUntil(() => P.IsPreDie());
		Assert.Equal("CUSTOM", PlayerInfo.lastDamageReason);
		Assert.True(On(Hud.popupContinue.gameObject));
	}

	[Fact]
	public void JumpingBallsThrowCarryAndFireTheRunner()
	{
		Play();
		string ball = ",'components':['BoxCollider2D'],'isTrigger':true,'size':[1,1],'aniBody':{},'pathTime0':1,";
		Put("JumpingBall", ball + "'jumpType':'JUMP','cannonsByTheme':[]", 4, .5f);
		GameObject path = Put("JumpingBall", ball + "'jumpType':'PATH','cannonsByTheme':[],'path':[[0,0],[2,2],[4,3],[6,3],[8,2]]", 22, .5f);
		string fx = "{'type':'EffectLoader'}", ani = "{'type':'SkeletonAnimation'}";
		// a sliding launcher that holds still through its start delay
		GameObject launcher = Put("JumpingBall", ball + $"'jumpType':'PATH','isLauncher':true,'isLauncherMoving':true,'movePosEnd':[4,0],'moveSec':0.5,'delaySecBeforeStart':2,'launcherObject':{{}},'launcherCharRoot':{{}},'cannonsEffectShoot':{fx},'cannonsByTheme':[{ani},{ani},{ani}],'cannonsEffectSparkByTheme':[{fx},{fx},{fx}],'path':[[0,0],[0,4],[4,8],[8,8]]", 40, .5f);
		Touch();
		RunUntil(() => P.y > .5f);
		float x = P.x;
		Engine.Run(.3f);
		// The JUMP ball throws the runner forward about 4.5 units in 0.3 s.
		Assert.InRange(P.x - x, 4.2f, 4.8f);
		RunUntil(() => P.x > 20.5f);
		Engine.Run(.5f);
		Assert.InRange(P.x - path.transform.position.x, 3.5f, 4.5f);
		// Half a second on the PATH ball, the runner is near its path point (4, 3).
		Assert.InRange(P.y - path.transform.position.y, 2.5f, 3.5f);
		Engine.Run(1f);
		Assert.True(P.x > 31 && P.y < .2f);
		RunUntil(() => P.x > 39);
		Engine.Run(1f);
		// The launcher's start delay of 2 s has not run out, so it is still at 40 and the runner
		// waits on it.
		Assert.Equal(40, P.x, 1);
		Assert.Equal(40, launcher.transform.position.x, 1);
		Touch();
		// This touch fires the launcher and counts as the second useful touch. The peak of 7 to 9
		// follows the path top of 8.
		Assert.Equal(2, StageManager.instance.touchNumUseful);
		Assert.InRange(Top(), 7, 9);
		Engine.Run(1.2f);
		Assert.True(P.x > 50 && P.y < .2f);
	}

	[Fact]
	public void DoorsOpenLaddersAreClimbedWhileHeldRappelsCarryAndFlipGuidesTurn()
	{
		Play();
		GameObject door = Put("FootHoldDoor", ",'pnlFootHold':{},'pnlWall':{'components':['BoxCollider2D'],'layer':'terrain','size':[1,4],'position':[2,2]}" + TriggerBox("HIT", 1, 4), 4);
		// two boxes of one ladder: the second enter is refused, both exits count, the count stays at none
		Put("Ladder", TriggerBox("HIT", 1, 6, 0, 3) + TriggerBox("HIT", 1, 6, 0, 3, "col2"), 10);
		Put("Ladder", TriggerBox("HIT", 1, 6, 0, 3), 19);
		// This wall just past the second ladder stops the runner at the ladder.
		Put("BoxCollider2D", ",'layer':'terrain','size':[1,5]", 20, 2.5f);
		Rappel rappel = Put("Rappel", ",'objPos0':{'position':[0,4]},'objPos1':{'position':[12,2]},'objPosWire0':{},'objPosWire1':{},'wireSprite':{'type':'tk2dTiledSprite'},'wireHolderSprite0':{},'wireHolderSprite1':{}" + TriggerBox("HIT", 12, 1, 6, 2), 24).GetComponent<Rappel>();
		Put("FlipGuide", ",'dir':'LEFT'" + TriggerBox("HIT", 1, 4), 40);
		Touch();
		Engine.Run(2.5f);
		Assert.False(On(door.GetComponent<FootHoldDoor>().pnlWall));
		// Without a held press the runner waits at the ladder near x 19.
		Assert.InRange(P.x, 18.5f, 19.5f);
		Press(true);
		Engine.Run(1.5f);
		Press(false);
		RunUntil(() => P.isRappelGrab);
		Engine.Run(.5f);
		// While gripping the wire, the runner hangs 2 units below it at its own x.
		Assert.Equal(rappel.GetParrelPosWorldY(P.x) - 2, P.y, 2);
		RunUntil(() => !P.isRappelGrab);
		Assert.InRange(P.x, 36, 37);
		RunUntil(() => P.x > 40);
		Engine.Run(.5f);
		// The flip guide turns the runner back to the left.
		Assert.True(P.x < 40);
	}

	[Fact]
	public void ALockZoneIgnoresTouchesUntilLeftAndGravityZonesPairEnterWithExit()
	{
		Play();
		// The lock zone spans x 3 to 9, so the second touch and the back button are both ignored
		// inside it.
		Put("ControllLockZone", TriggerBox("HIT", 6, 6, 0, 3), 6);
		GameObject zone = Put("GravityAccelerator", TriggerBox("HIT", 10, 6, 0, 3), 20);
		Touch();
		Engine.Run(.5f);
		Touch();
		Click("btnBack");
		Assert.True(Top() < .2f);
		Assert.False(On(Hud.popupPause.gameObject));
		RunUntil(() => P.x > 17);
		Touch();
		// Inside the gravity zone a jump stays under 0.5 units.
		Assert.InRange(Top(), .01f, .5f);
		// a box disabled with the runner inside still reports the exit
		zone.transform.FindChild("col").gameObject.SetActive(false);
		Touch();
		Assert.True(Top() > 2.5f);
	}

	[Fact]
	public void ACustomObjectDropsOnItsTriggerAndTheCrowIsCaught()
	{
		Play();
		GameObject rock = Put("CustomObject", ",'components':['Rigidbody2D'],'isKinematic':true,'rb':'.','core':{'type':'FieldGravityCore'},'isExistTrigger':true,'trigger':'start'" + TriggerBox("START", 1, 20, -4, -8, "start"), 14, 8);
		Crow crow = Put("Crow", CROW + ",'components':['BoxCollider2D'],'isTrigger':true,'size':[1,1]", 20, 2).GetComponent<Crow>();
		// a crow without a map
		Crow bare = Put("Crow", CROW.Replace(",'mapBody':{'active':false,'components':['Rigidbody2D']},'mapRB':'mapBody'", "") + ",'components':['BoxCollider2D'],'isTrigger':true,'size':[1,1]", 30, 1).GetComponent<Crow>();
		Touch();
		Engine.Run(.6f);
		// The rock stays kinematic at y 8 until the runner crosses its START box, which spans 20
		// units of height.
		Assert.Equal(8, rock.transform.position.y);
		Engine.Run(.9f);
		Assert.True(rock.transform.position.y < 7);
		Engine.Run(1f);
		Assert.False(On(crow.aniBody));
		Assert.True(On(crow.mapBody) && On(crow.treasureBody) && On(crow.aniBody2));
		// The map body is moved under the runner's parent and pushed forward past x 23.
		Assert.Equal(P.transform.parent, crow.mapBody.transform.parent);
		Assert.True(crow.mapBody.transform.position.x > 23);
		RunUntil(() => P.x > 31);
		Engine.Run(1.1f);
		// A crow without a map still releases its treasure, at a horizontal speed of 20.
		Assert.True(!On(bare.aniBody) && On(bare.treasureBody) && bare.treasureRB.velocity.x == 20);
	}

	[Fact]
	public void APatternStageRecyclesItsTerrainAheadOfTheRunner()
	{
		Play();
		string piece = "{'linkerStart':{},'linkerEnd':{'position':[30,0]},'+g':{'components':['BoxCollider2D'],'layer':'terrain','size':[30,1],'position':[15,-0.5]}";
		// There are two terrain pieces, each 30 units long with a link point at its end, and the
		// checker box lets the stage place a piece again once it is passed.
		Stage stage = Put("Stage", ",'isStartStage':true,'isPattern':true,'zoneStart':{'type':'ZonePoint'},'linkChecker':'checker','+checker':{'type':'FieldCollider','components':['BoxCollider2D'],'isTrigger':true,'size':[1,10]},'terrainPatterns':[" + piece + "}," + piece + ",'position':[30,0]}]", 0, -200).GetComponent<Stage>();
		Engine.Run(.5f);
		Touch();
		Engine.Run(7f);
		Assert.True(P.x > 70 && P.y > -200.5f);
		// The first piece has moved from 0 to 60, ahead of the second.
		Assert.Equal(60, stage.terrainPatterns[0].transform.position.x, 1);
	}

	[Fact]
	public void PauseByBackButtonEscapeAndBackgroundStopsTimeUntilResumed()
	{
		Play();
		Click("btnBack");
		// Before the run starts, the back button opens no pause.
		Assert.False(On(Hud.popupPause.gameObject));
		Touch();
		Engine.Run(.5f);
		Click("btnBack");
		float x = P.x;
		Engine.Run(1f);
		Touch();
		// While paused, the runner does not move and the touch is not counted.
		Assert.Equal(x, P.x);
		Assert.Equal(1, StageManager.instance.touchNumUseful);
		Engine.PressKey(KeyCode.Escape);
		Engine.Step();
		// Escape closes the pause popup, and the next touch counts again.
		Assert.False(On(Hud.popupPause.gameObject));
		Touch();
		Assert.Equal(2, StageManager.instance.touchNumUseful);
		// going to the background opens it only 10 s after the stage began
		Engine.Pause(true);
		Assert.False(On(Hud.popupPause.gameObject));
		Engine.Run(3f);
		Engine.Pause(true);
		Assert.True(On(Hud.popupPause.gameObject));
		// The pause stops time with a time scale of 0, and continuing sets it back to 1.
		Assert.Equal(0, Time.timeScale);
		Click("btnContinue");
		Assert.Equal(1, Time.timeScale);
		// The back button and the background each count as one pause.
		Assert.Equal(2, StageManager.instance.pauseNum);
	}

	[Fact]
	public void TheTutorialEndStopsTheRunnerShowsTheMapAndLeaves()
	{
		Play();
		Put("EndZone_Tutorial", TriggerBox("END", 1, 6), 6);
		Crow crow = Put("Crow", CROW, -10, 6).GetComponent<Crow>();
		Touch();
		RunUntil(() => P.isComplete_tutorial);
		float x = P.x;
		Engine.Run(1f);
		Touch();
		// At the tutorial end the runner stops and touches are ignored.
		Assert.Equal(x, P.x, 1);
		Assert.Equal(1, StageManager.instance.touchNumUseful);
		Engine.Run(1.6f);
		// The camera moves to the crow's map, which is placed at x -10.
		Assert.Equal(crow.mapBody.transform.position.x, CameraTracker.mainCamera.transform.position.x, 1);
		Engine.Run(5f);
		// The tutorial end goes back to the stage select.
		Assert.Equal("stageselect", Application.loadedLevelName);
	}
}
