public class CharacterSkillData
{
	public string GetInfoText() { return null; }
}
