/// <summary>
/// Holds two public string fields, with no base type and no behavior.
/// </summary>
public class ToC_AUTH
{
    public string accessToken;
    public string gameUrl;
}
