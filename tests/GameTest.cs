using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty engine and its own PlayerPrefs file; scenes are built as the host builds them.
public abstract class GameTest : IDisposable
{
	protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".json");

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
		Engine.Reset();
		Engine.SceneBuilder = Program.BuildScene;
		// game statics a new process starts anew: the popup and notice queues, the overlays' hide-once flag
		Static(typeof(UISystemPopup), "popupDatas", new System.Collections.Generic.List<PopupData>());
		Static(typeof(UISystemNotify), "notifies", new System.Collections.Generic.List<string>());
		Static(typeof(SystemPopupCreateManager), "_isSetted", false);
	}

	static void Static(Type type_p, string name_p, object value_p)
	{
		type_p.GetField(name_p, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, value_p);
	}

	public void Dispose()
	{
		Engine.Reset();
		File.Delete(prefsFile);
	}

	protected static void LoadScene(string name_p)
	{
		Application.LoadLevel(name_p);
		Engine.Step();
	}

	protected static void Click(string name_p) { Program.Send(name_p, "OnClick", null); }

	// what the program prints while a_p runs
	protected static string Logged(Action a_p)
	{
		TextWriter old = Console.Out;
		StringWriter sw = new StringWriter();
		Console.SetOut(sw);
		try { a_p(); } finally { Console.SetOut(old); }
		return sw.ToString();
	}

	protected static T Active<T>() { return Engine.FindActive(typeof(T)).OfType<T>().FirstOrDefault(); }

	// what a player does from the start: the title, the start button, the stage select map
	protected static void StartToStageSelect()
	{
		LoadScene("loading");
		Engine.Run(1.5f);
		Click("btnKakaoLogin");
		Engine.Run(3f);
	}

	// from the stage select, the ready panel of that stage and its start button, up to the runner's first touch
	protected static void PlayStage(int stageNum_p)
	{
		Program.Call("StandaloneManager.OpenStageSlot " + stageNum_p); // as the host's `call` does
		Engine.Step();
		Click("btnReadyStart");
		Engine.Run(6f);
	}
}
