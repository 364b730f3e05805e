// Stand-in for Stan's Assets (Ultimate Mobile) UM_AdManager: interstitials. Init marks it inited;
// LoadInterstitialAd raises OnInterstitialLoaded, ShowInterstitialAd raises OnInterstitialClosed (no ad is shown).
// Its state and handlers live on a service object, so Engine.Reset clears them.
using System;
using SA.Common.Pattern;
using UnityEngine;

public static class UM_AdManager
{
	internal class UM_AdManagerService : Singleton<UM_AdManagerService>
	{
		public bool inited;
		public Action loaded, closed;
	}

	public static event Action OnInterstitialLoaded { add { UM_AdManagerService.Instance.loaded += value; } remove { UM_AdManagerService.Instance.loaded -= value; } }
	// Loading never fails, so its handlers are not kept.
	public static event Action OnInterstitialLoadFail { add { } remove { } }
	public static event Action OnInterstitialClosed { add { UM_AdManagerService.Instance.closed += value; } remove { UM_AdManagerService.Instance.closed -= value; } }

	public static bool IsInited { get { return UM_AdManagerService.Instance.inited; } }

	public static void ResetActions()
	{
		UM_AdManagerService s = UM_AdManagerService.Instance;
		s.loaded = s.closed = null;
	}

	public static void Init() { Debug.Log("UM_AdManager.Init"); UM_AdManagerService.Instance.inited = true; }

	public static void LoadInterstitialAd()
	{
		Debug.Log("UM_AdManager.LoadInterstitialAd");
		Action a = UM_AdManagerService.Instance.loaded;
		if (a != null) a();
	}

	public static void ShowInterstitialAd()
	{
		Debug.Log("UM_AdManager.ShowInterstitialAd");
		Action a = UM_AdManagerService.Instance.closed;
		if (a != null) a();
	}
}
