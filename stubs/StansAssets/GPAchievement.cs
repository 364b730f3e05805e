// Stand-in for Stan's Assets (Android Native) GPAchievement, GPAchievementState and GooglePlayerTemplate.
public class GPAchievement
{
	public GPAchievement(string id, GPAchievementState state) { Id = id; State = state; }

	public string Id { get; private set; }
	public GPAchievementState State { get; internal set; }
}

public enum GPAchievementState { STATE_UNLOCKED, STATE_REVEALED, STATE_HIDDEN }

public class GooglePlayerTemplate
{
	public GooglePlayerTemplate(string name) { this.name = name; }

	public string name { get; private set; }
}
