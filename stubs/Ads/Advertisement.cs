// Stand-in for Unity Ads 1.x (UnityEngine.Advertisements) Advertisement: supported, and ready once initialised;
// Show logs the call and reports ShowResult.Finished to the options' resultCallback (no ad is shown).
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		static bool initialized;

		public static bool isSupported { get { return true; } }

		public static void Initialize(string appId, bool testMode)
		{
			Debug.Log("Advertisement.Initialize " + appId);
			initialized = true;
		}

		public static bool IsReady() { return initialized; }

		public static void Show(string zoneId, ShowOptions options)
		{
			Debug.Log("Advertisement.Show " + zoneId);
			if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
		}
	}
}
