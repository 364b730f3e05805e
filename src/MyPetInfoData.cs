using System.Collections.Generic;

// One owned pet, from a C_PetDatas entry such as "PS288" -> "ID:PG4_004,EXP:5200".
public class MyPetInfoData {

	// Total exp needed for levels 1 to 5.
	static int[] LEVEL_EXP = { 0, 1000, 2500, 4500, 7000 };

	public string uniqueID;
	public PetInfoData pid;
	int exp;

	public MyPetInfoData(string uniqueID_p, string data_p)
	{
		Dictionary<string, string> data = Util.StringToDictionary(data_p);
		uniqueID = uniqueID_p;
		pid = PetInfoData.GetList()[data["ID"]];
		exp = int.Parse(data["EXP"]);
	}

	public int GetLevel()
	{
		int level = 1;
		while(level < LEVEL_EXP.Length && exp >= LEVEL_EXP[level]) level++;
		return level;
	}

	public string GetLevelText()
	{
		return "Lv." + GetLevel();
	}

	// Progress from this level to the next, 0..1; 1 at the top level.
	public float GetExpRate()
	{
		int level = GetLevel();
		if(level == LEVEL_EXP.Length) return 1f;
		return (float)(exp - LEVEL_EXP[level - 1]) / (LEVEL_EXP[level] - LEVEL_EXP[level - 1]);
	}

	public PetSkillData GetSkillData()
	{
		return new PetSkillData(pid.SKILL, pid.SKILL_VALUE);
	}
}
