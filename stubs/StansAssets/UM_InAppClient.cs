// Stand-in for Stan's Assets (Ultimate Mobile) UM_InAppClient: the billing client interface.
using System;

public interface UM_InAppClient
{
	bool IsConnected { get; }
	event Action<UM_BillingConnectionResult> OnServiceConnected;
	event Action<UM_PurchaseResult> OnPurchaseFinished;
	void Connect();
	void Purchase(string productId);
	bool IsProductPurchased(string productId);
}
