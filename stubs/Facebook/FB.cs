// Stand-in for the Facebook SDK for Unity 6.x FB: Init marks the SDK initialised and calls back; every call is
// only logged (Debug.Log), nothing is sent.
using System.Collections.Generic;
using Facebook;
using UnityEngine;

public sealed class FB : ScriptableObject
{
	public static bool IsInitialized { get; private set; }

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
	{
		Debug.Log("FB.Init");
		IsInitialized = true;
		if (onInitComplete != null) onInitComplete();
	}

	public static void ActivateApp() { Debug.Log("FB.ActivateApp"); }

	public sealed class AppEvents
	{
		public static void LogEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
		{
			Debug.Log("FB.AppEvents.LogEvent " + logEvent + (valueToSum.HasValue ? " " + valueToSum.Value : ""));
		}

		public static void LogPurchase(float logPurchase, string currency = "USD", Dictionary<string, object> parameters = null)
		{
			Debug.Log("FB.AppEvents.LogPurchase " + logPurchase + " " + currency);
		}
	}
}
