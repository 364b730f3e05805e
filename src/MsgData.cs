/// <summary>
/// Wraps one message for display: the key text before its first colon names the sender, looked up
/// as a user unless it is SYSTEM, which leaves userData null.
/// </summary>
public class MsgData
{
    public GameUser userData;
    public string orgMsg = string.Empty;
    public string textMsg = string.Empty;
    public string type = string.Empty;

    public MsgData(string key, P_Message msg)
    {
        string sender = key.Split(':')[0];
        if (sender == "SYSTEM")
        {
            userData = null;
        }
        else
        {
            userData = GAME_DATA.getUser(sender);
        }
        orgMsg  = key;        
        type    = msg.type;
        textMsg = msg.text;
    }
}
