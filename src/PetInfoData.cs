using UnityEngine;
using System.Collections.Generic;

// One pet of the catalogue prefab "PetInfoDatas" (a child per pet).
public class PetInfoData : MonoBehaviour {

	public string ID;
	public string GRADE;
	public string NAME;
	public string SKILL;
	public float SKILL_VALUE;

	static Dictionary<string, PetInfoData> list;

	// The catalogue by pet ID, in file order (that order fixes each pet's render cell).
	public static Dictionary<string, PetInfoData> GetList()
	{
		if(list == null)
		{
			list = new Dictionary<string, PetInfoData>();
			GameObject root = Resources.Load("PetInfoDatas") as GameObject;
			foreach(PetInfoData pid in root.GetComponentsInChildren<PetInfoData>(true)) list[pid.ID] = pid;
		}
		return list;
	}
}
