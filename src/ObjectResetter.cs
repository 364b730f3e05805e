// Nothing registers stage objects for a reset (CheckPoint resets its own), so there is nothing to clear.
public class ObjectResetter
{
	public static void ClearList() {
	}
}
