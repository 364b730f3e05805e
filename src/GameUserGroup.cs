/// <summary>
/// Wraps an array of GameUser entries; it has no behaviour of its own.
/// </summary>
public class GameUserGroup {
	public GameUser[] gameUserArr;
}
