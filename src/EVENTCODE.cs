/// <summary>
/// Event code strings; checkEventStr is true only for exact, case-sensitive matches of either one.
/// </summary>
public class EVENTCODE
{
    public const string EVT_REVIEW = "EVT_REVIEW";
    public const string EVT_INVITE = "EVT_INVITE";

    public static bool checkEventStr(string str)
    {
        return str == EVT_INVITE
            || str == EVT_REVIEW;
    }

}
