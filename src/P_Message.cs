/// <summary>
/// Plain message record with string fields and two whole-second time counts.
/// </summary>
public class P_Message
{
	public string id;
	public string from;
	public string postbox;
	public string type;
	public string icon;
	public string text;
	public int leftSec;
	public int sentSec;
}
