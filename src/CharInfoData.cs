using UnityEngine;
using System.Collections.Generic;

// One character of the catalogue prefab "CharInfoDatas" (a child per character). Its HP and SKILL
// values are placeholders.
public class CharInfoData : MonoBehaviour {

	public string ID;
	public int HP;
	public string SKILL;

	static Dictionary<string, CharInfoData> list;

	// The catalogue by character ID.
	public static CharInfoData Get(string charID_p)
	{
		if(list == null)
		{
			list = new Dictionary<string, CharInfoData>();
			GameObject root = Resources.Load("CharInfoDatas") as GameObject;
			foreach(CharInfoData data in root.GetComponentsInChildren<CharInfoData>(true)) list[data.ID] = data;
		}
		return list[charID_p];
	}

	public int GetHP()
	{
		return HP;
	}
}
