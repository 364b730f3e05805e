/// <summary>
/// Pairs a command string with a P_Popup value; both start null.
/// </summary>
public class ToC_ERROR
{
    public string cmd;
    public P_Popup errorPopup;
}
