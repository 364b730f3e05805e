/*
 * Every call writes one Debug.Log line tagged "AdBrix" and does nothing else.
 */
using UnityEngine;

// Analytics: each event is only logged.
public static class AdBrixManager
{
	public static void SendLog(string event_p, bool firstTime_p) {
		// firstTime_p picks the FTE tag, and otherwise RET.
		Debug.Log("AdBrix " + (firstTime_p ? "FTE " : "RET ") + event_p);
	}

	public static void SendLogWithParam(string event_p, string param_p) {
		Debug.Log("AdBrix " + event_p + " " + param_p);
	}

	public static void SendBuyLog(string productId_p) {
		Debug.Log("AdBrix BUY " + productId_p);
	}
}
