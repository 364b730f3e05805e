// Stand-in for Stan's Assets (Android Native) GooglePlayUtils: there is no advertising id on this machine, so
// GetAdvertisingId raises ActionAdvertisingIdLoaded with a failed result.
using System;
using SA.Common.Pattern;
using UnityEngine;

public class GooglePlayUtils : Singleton<GooglePlayUtils>
{
	Action<GP_AdvertisingIdLoadResult> idLoaded;

	public static event Action<GP_AdvertisingIdLoadResult> ActionAdvertisingIdLoaded { add { Instance.idLoaded += value; } remove { Instance.idLoaded -= value; } }

	public void GetAdvertisingId()
	{
		Debug.Log("GooglePlayUtils.GetAdvertisingId");
		if (idLoaded != null) idLoaded(new GP_AdvertisingIdLoadResult(false));
	}
}
