// Stand-in for Stan's Assets (Ultimate Mobile) UM_InAppPurchaseManager: the billing client. There is no store:
// Connect answers "not connected" (OnServiceConnected with isSuccess false) and nothing is ever paid. Only a
// test's own calls, TestConnect() and TestPay(productId), set the client connected and a purchase paid.
using System.Collections.Generic;

public static class UM_InAppPurchaseManager
{
	public static UM_BillingClient Client { get { return UM_BillingClient.Instance; } }

	public static UM_BillingClient instance { get { return Client; } }

	// The store's products: empty unless a test adds some.
	public static List<UM_InAppProduct> InAppProducts { get { return UM_BillingClient.Instance.products; } }

	// Test-only: the store connects (IsConnected true, OnServiceConnected with isSuccess true).
	public static void TestConnect() { UM_BillingClient.Instance.Answer(true); }

	// Test-only: the store reports productId paid (OnPurchaseFinished with isSuccess true).
	public static void TestPay(string productId) { UM_BillingClient.Instance.Pay(productId); }
}
