public class PetSkillData {

	string text;
	float value;

	public PetSkillData(string text_p, float value_p)
	{
		text = text_p;
		value = value_p;
	}

	// The skill text with its value, which grows with the level, e.g. "{0}" at 1.5 and level 3 gives "4.5".
	public string GetInfoText(string grade_p, int level_p)
	{
		return string.Format(text, value * level_p);
	}
}
