/// <summary>
/// Keeps the skill text given at construction and returns it unchanged.
/// </summary>
public class CharacterSkillData
{
	string infoText;

	public CharacterSkillData(string infoText_p) { infoText = infoText_p; }

	public string GetInfoText() { return infoText; }
}
