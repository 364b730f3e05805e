/// <summary>
/// Extends ToC_BASE with two strings and a P_MessengerData reference, null by default.
/// </summary>
public class ToC_PAYMENT : ToC_BASE
{
    public string paymentResult;
    public string paymentId;
    public P_MessengerData messengerData;
}
