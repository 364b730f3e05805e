// Stand-in for Anti-Cheat Toolkit (Code Stage) ObscuredPrefs: stores through PlayerPrefs, in plain form, under
// keys with its own prefix (KeyPrefix + key); a bool is kept as the int 1 or 0.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public static class ObscuredPrefs
	{
		public const string KeyPrefix = "ObscuredPrefs.";

		public static int GetInt(string key) { return PlayerPrefs.GetInt(KeyPrefix + key); }
		public static void SetInt(string key, int value) { PlayerPrefs.SetInt(KeyPrefix + key, value); }

		public static string GetString(string key) { return PlayerPrefs.GetString(KeyPrefix + key); }
		public static void SetString(string key, string value) { PlayerPrefs.SetString(KeyPrefix + key, value); }

		public static bool GetBool(string key) { return GetInt(key) != 0; }
		public static void SetBool(string key, bool value) { SetInt(key, value ? 1 : 0); }
	}
}
