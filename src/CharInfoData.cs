/// <summary>
/// A character's stats at one level.
/// </summary>
public class CharInfoData
{
	int level;

	public CharInfoData(int level_p)
	{
		level = level_p;
	}

	public int GetHP()
	{
		return 100 + (level - 1) * 10;
	}
}
