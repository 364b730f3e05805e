/*
 * Keeps one FB SDK holder alive across scenes and wraps app-event logging in static helpers that
 * do nothing until the SDK is initialized.
 */
using UnityEngine;

public class FacebookManager : MonoBehaviour
{
	public static FacebookManager instance;
	
	void Awake()
	{
		if( instance == null )
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
			
			// If the SDK is not ready yet, ActivateApp waits for the Init callback.
			if(FB.IsInitialized) {
				Debug.Log("FACEBOOK ACTIVATE APP");
				FB.ActivateApp();
			}
			else {
				Debug.Log("FACEBOOK INIT");
				FB.Init(OnInitComplete);
			}
		}
		else
		{
			// 단일 인스턴스가 있을 경우는 화면상의 자신을 삭제한다
			Destroy(gameObject);
		}
	}
	
	void OnInitComplete()
	{
		if(FB.IsInitialized) {
			Debug.Log("FACEBOOK ACTIVATE APP");
			FB.ActivateApp();
		}
	}

	/// <summary>
	/// Events logged before initialization are dropped, not queued.
	/// </summary>
	public static void Log(string action_p) {
		if (FB.IsInitialized) {
			Debug.Log("FACEBOOK LOG "+action_p);
			
			FB.AppEvents.LogEvent(action_p);
		}
	}

	public static void LogPurchase(float value_p , string currency_p) {
		if (FB.IsInitialized) {
			Debug.Log("FACEBOOK LOG PURCHASE "+currency_p+" "+value_p);

			FB.AppEvents.LogPurchase(value_p , currency_p);
		}
	}


}
