/// <summary>
/// Extends ToC_BASE with two strings, a P_MessengerData reference and an int count.
/// </summary>
public class ToC_INVITE_FRIEND : ToC_BASE
{
    public string friendId;
    public string result;
    public P_MessengerData messengerData;
    public int invitedCount;
}
