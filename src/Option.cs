using UnityEngine;

// Switches kept in PlayerPrefs, on until turned off.
public static class Option
{
	static bool Get(string key_p) {
		return !PlayerPrefs.HasKey(key_p) || PlayerPrefs.GetInt(key_p) != 0;
	}

	public static bool GetBgm() { return Get("OPTION_BGM"); }
	public static bool GetSound() { return Get("OPTION_SOUND"); }
	public static bool GetHighQuality() { return Get("OPTION_HIGH_QUALITY"); }
}
