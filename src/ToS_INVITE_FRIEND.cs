/// <summary>
/// Extends ToS_BASE with two string fields and no behavior of its own.
/// </summary>
public class ToS_INVITE_FRIEND : ToS_BASE
{
    public string friendId;
    public string result;
}
