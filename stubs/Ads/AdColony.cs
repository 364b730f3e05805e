// Stand-in for AdColony 2.x AdColony: configured, but no rewarded (V4VC) ad is ever available.
using UnityEngine;

public class AdColony
{
	public delegate void V4VCResultDelegate(bool success, string name, int amount);

	public static V4VCResultDelegate OnV4VCResult;

	public static void Configure(string app_version, string app_id, params string[] zone_ids)
	{
		Debug.Log("AdColony.Configure " + app_id);
	}

	public static bool IsV4VCAvailable(string zone_id) { return false; }

	// Nothing is available, so nothing is shown and OnV4VCResult is not raised.
	public static bool ShowV4VC(bool popup_result, string zone_id)
	{
		Debug.Log("AdColony.ShowV4VC " + zone_id);
		return false;
	}
}
