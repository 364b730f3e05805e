// Stand-in for the AppLovin SDK for Unity AppLovin: calls are logged; no rewarded interstitial is ever ready, so no
// event is sent to the listener object.
using UnityEngine;

public class AppLovin
{
	public static void SetUnityAdListener(string gameObjectToNotify) { Debug.Log("AppLovin.SetUnityAdListener " + gameObjectToNotify); }
	public static void InitializeSdk() { Debug.Log("AppLovin.InitializeSdk"); }
	public static void LoadRewardedInterstitial() { Debug.Log("AppLovin.LoadRewardedInterstitial"); }
	public static bool IsIncentInterstitialReady() { return false; }
	public static void ShowRewardedInterstitial() { Debug.Log("AppLovin.ShowRewardedInterstitial"); }
}
