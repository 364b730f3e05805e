// Stand-in for Stan's Assets (Ultimate Mobile) UM_InAppProduct: a store product and its price.
public class UM_InAppProduct
{
	public string id;
	public string AndroidId;

	public UM_InAppProduct(string id, string price, float priceValue, string currencyCode)
	{
		this.id = id;
		AndroidId = id;
		LocalizedPrice = price;
		ActualPrice = price;
		ActualPriceValue = priceValue;
		CurrencyCode = currencyCode;
	}

	public string LocalizedPrice { get; private set; }
	public string ActualPrice { get; private set; }
	public float ActualPriceValue { get; private set; }
	public string CurrencyCode { get; private set; }
}
