using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public static class Util
{
	// "OK:YES,CLOSE:NO" gives {OK:YES, CLOSE:NO}; each item splits at its first kvSep only.
	public static Dictionary<string,string> StringToDictionary(string s_p, char itemSep_p = ',', char kvSep_p = ':') {
		Dictionary<string,string> rst = new Dictionary<string,string>();
		if(string.IsNullOrEmpty(s_p)) return rst;
		foreach(string item in s_p.Split(itemSep_p)) {
			int idx = item.IndexOf(kvSep_p);
			if(idx > 0) rst[item.Substring(0, idx)] = item.Substring(idx + 1);
		}
		return rst;
	}

	public static bool ContainsKey(Dictionary<string,string> dic_p, string key_p) {
		return dic_p != null && dic_p.ContainsKey(key_p);
	}

	public static string GetDictionaryValue(Dictionary<string,string> dic_p, string key_p) {
		return ContainsKey(dic_p, key_p) ? dic_p[key_p] : null;
	}

	public static float GetFloat(string s_p) {
		float rst;
		float.TryParse(s_p, NumberStyles.Float, CultureInfo.InvariantCulture, out rst);
		return rst;
	}

	// Throws on a non-number, so a bad "WxH" popup size falls back to M.
	public static int GetInt(string s_p) {
		return int.Parse(s_p, CultureInfo.InvariantCulture);
	}

	public static string GetCommaNumber(int n_p) {
		return n_p.ToString("#,##0", CultureInfo.InvariantCulture);
	}

	public static string GetCommaNumber(string n_p) {
		int n;
		return int.TryParse(n_p, out n) ? GetCommaNumber(n) : n_p;
	}

	// 3725 gives "1:02:05"; days fold into the hours.
	public static string getHourMinSec(int sec_p) {
		return string.Format("{0}:{1:D2}:{2:D2}", sec_p / 3600, sec_p / 60 % 60, sec_p % 60);
	}

	public static string getCharSpriteIcon() {
		return "icon_" + GAME_DATA.GetCostume(GAME_DATA.gameOptions["USING_CHAR"]);
	}

	public static string getCharSpriteIcon(GameUser gu_p) {
		return "icon_" + (GetDictionaryValue(StringToDictionary(gu_p.charInfo), "CSTM") ?? "CSTM1A");
	}

	public static GameObject GetRootObject(GameObject go_p) {
		return go_p.transform.root.gameObject;
	}

	public static void GoToRootTransform(GameObject go_p) {
		go_p.transform.parent = null;
	}

	// Screen size and UI scale are left to UIRoot.
	public static void UpdateResolution() {
	}
}
