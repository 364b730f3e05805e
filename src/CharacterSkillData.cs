public class CharacterSkillData
{
	public string infoText;

	public string GetInfoText() { return infoText; }
}
