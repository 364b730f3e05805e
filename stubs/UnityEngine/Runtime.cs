// Stand-in for UnityEngine (Unity 4 engine API): Time, Application, Input, KeyCode, Debug, SystemInfo,
// SystemLanguage. Clocks advance only through Engine.Step (fixed 1/40 s frames).
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return (float)Engine.time; } }
		public static float deltaTime { get { return Engine.deltaTime; } }
		public static float smoothDeltaTime { get { return Engine.deltaTime; } }
		public static float realtimeSinceStartup { get { return (float)Engine.unscaledTime; } }
		public static float timeScale { get { return Engine.timeScale; } set { Engine.timeScale = value; } }
	}

	public enum SystemLanguage { Chinese, English, French, German, Japanese, Korean, Spanish, Unknown }

	public static class Application
	{
		public static bool isPlaying { get { return true; } }
		public static string loadedLevelName { get; internal set; } = "";
		/// <summary>
		/// This stub always gives English, unlike Unity, which reports the device's language.
		/// </summary>
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static int targetFrameRate { get; set; } = -1;
		public static AsyncOperation LoadLevelAsync(string name) { Engine.pendingLevel = name; return new AsyncOperation(); }
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		/// <summary>
		/// This stub only logs the URL; Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
		/// <summary>
		/// This stub only logs; Unity quits the player.
		/// </summary>
		public static void Quit() { Debug.Log("Application.Quit"); }
	}

	public enum KeyCode { None = 0, Escape = 27 }

	public static class Input
	{
		public static bool GetKey(KeyCode key) { return Engine.keysNow.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return Engine.keysNow.Contains(key); }
	}

	public static class Debug
	{
		public static void Log(object message) { System.Console.WriteLine(message); }
		public static void LogWarning(object message) { System.Console.WriteLine("WARNING: " + message); }
		public static void LogError(object message) { System.Console.WriteLine("ERROR: " + message); }
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return "Android OS 4.4 (stand-in)"; } }
	}
}
