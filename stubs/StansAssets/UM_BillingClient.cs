// Stand-in for Stan's Assets (Ultimate Mobile) UM_InAppClient, the billing client (a class here, not an interface):
// never connects or pays by itself (see UM_InAppPurchaseManager). It lives on a service object, so Engine.Reset
// clears its state and handlers.
using System;
using System.Collections.Generic;
using SA.Common.Pattern;
using UnityEngine;

public class UM_BillingClient : Singleton<UM_BillingClient>
{
	internal readonly List<UM_InAppProduct> products = new List<UM_InAppProduct>();
	readonly HashSet<string> paid = new HashSet<string>();
	bool connected;

	public bool IsConnected { get { return connected; } }

	public event Action<UM_BillingConnectionResult> OnServiceConnected;
	public event Action<UM_PurchaseResult> OnPurchaseFinished;

	public void Connect() { Debug.Log("UM_InAppClient.Connect"); Answer(false); }

	// Not connected: the purchase fails at once. Connected (a test's doing): the store is left open until TestPay.
	public void Purchase(string productId)
	{
		Debug.Log("UM_InAppClient.Purchase " + productId);
		if (!connected) Finish(productId, false);
	}

	public bool IsProductPurchased(string productId) { return paid.Contains(productId); }

	internal void Answer(bool success)
	{
		connected = success;
		if (OnServiceConnected != null) OnServiceConnected(new UM_BillingConnectionResult(success));
	}

	internal void Pay(string productId)
	{
		paid.Add(productId);
		Finish(productId, true);
	}

	void Finish(string productId, bool success)
	{
		UM_InAppProduct product = products.Find(p => p.id == productId) ?? new UM_InAppProduct(productId, "", 0f, "");
		if (OnPurchaseFinished != null) OnPurchaseFinished(new UM_PurchaseResult(success, product));
	}
}
