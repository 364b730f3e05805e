/// <summary>
/// Price entry for one item; its string fields start as empty strings, not null.
/// </summary>
public class ItemPrice 
{
    public string key = string.Empty;
    public string name = string.Empty;
    public int qty;
    public int gold;
    public int ruby;
    public string cash = string.Empty;
    public string text = string.Empty;
}
