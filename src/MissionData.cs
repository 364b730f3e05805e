/// <summary>
/// Holds a mission's id and its clear goal; SCORE is the one type.
/// </summary>
public class MissionData
{
	public enum TYPE { SCORE }

	public string missionId;
	public TYPE clearType;
	public int clearValue;
}
