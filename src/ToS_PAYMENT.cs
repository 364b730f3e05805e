/// <summary>
/// Extends ToS_BASE with three string fields, each null until assigned.
/// </summary>
public class ToS_PAYMENT : ToS_BASE
{
    public string signedData;
    public string signature;
    public string transactionData;
}
