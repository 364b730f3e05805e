/*
 * Builds a static mission table once per run, in the first Awake, and makes the latest instance
 * the static singleton.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionManager : MonoBehaviour {
	public static MissionManager instance;

	public static Dictionary<string , MissionData> missionDic;

	public string missionId;

	private static void CreateMissionDatas() {

		if(missionDic == null) {
			missionDic = new Dictionary<string , MissionData>();

			MissionData missionData = new MissionData();
			missionData.missionId = "SM001";
			missionData.clearType = MissionData.TYPE.SCORE;
			missionData.clearValue = 100;

		}



	}

	void Awake () {
		instance = this;
		CreateMissionDatas();
	}

	void Start () {
		Init();
	}

	/// <summary>
	/// Runs in Start, after Awake has created missionDic, so the ContainsKey lookup always has a
	/// table.
	/// </summary>
	void Init () {
		if(!string.IsNullOrEmpty(missionId) && missionDic.ContainsKey(missionId)) {

		}

	}

}
