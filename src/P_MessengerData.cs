/// <summary>
/// Plain data holder of five public string fields, with no methods.
/// </summary>
public class P_MessengerData
{
    public string to;
    public string text;
    public string templateId;
    public string image;
    public string param;
}
