// Stand-in for Stan's Assets (Ultimate Mobile) UM_PurchaseResult, UM_BillingConnectionResult and
// (Android Native) GooglePurchaseTemplate: the results the billing client reports.
public class UM_PurchaseResult
{
	public bool isSuccess;
	public UM_InAppProduct product;
	public GooglePurchaseTemplate Google_PurchaseInfo;

	public UM_PurchaseResult(bool success, UM_InAppProduct product)
	{
		isSuccess = success;
		this.product = product;
		if (success) Google_PurchaseInfo = new GooglePurchaseTemplate { SKU = product.id };
	}
}

public class UM_BillingConnectionResult
{
	public bool isSuccess;

	public UM_BillingConnectionResult(bool success) { isSuccess = success; }
}

public class GooglePurchaseTemplate
{
	public string SKU;
}
