// Stand-in for the Facebook SDK for Unity 6.x FB: Init marks the SDK initialised and calls back; every call is
// only logged (Debug.Log), nothing is sent.
using Facebook;
using UnityEngine;

public sealed class FB
{
	public static bool IsInitialized { get; private set; }

	public static void Init(InitDelegate onInitComplete)
	{
		Debug.Log("FB.Init");
		IsInitialized = true;
		if (onInitComplete != null) onInitComplete();
	}

	public static void ActivateApp() { Debug.Log("FB.ActivateApp"); }

	public sealed class AppEvents
	{
		public static void LogEvent(string logEvent) { Debug.Log("FB.AppEvents.LogEvent " + logEvent); }

		public static void LogPurchase(float logPurchase, string currency) { Debug.Log("FB.AppEvents.LogPurchase " + logPurchase + " " + currency); }
	}
}
