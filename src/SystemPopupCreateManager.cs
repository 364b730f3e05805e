/*
 * Keeps one popup host across scene loads: the first instance survives loads and, after one frame,
 * deactivates the loading, notify and popup UI objects, while any later copy destroys itself.
 */
using UnityEngine;
using System.Collections;

public class SystemPopupCreateManager : MonoBehaviour
{
	public Camera[]	usingCameras;
	public Camera	maskcam;
	
	float			_timeHide;
	
	void Awake()
	{
	}
	private static bool _isSetted = false;

	void Start()
	{
		if( !SystemPopupCreateManager._isSetted ) {

			SystemPopupCreateManager._isSetted = true;

			StartCoroutine( HideProcess () );
			
			DontDestroyOnLoad( gameObject );
		}
		else {
			Destroy( gameObject );
		}

	}
	
	IEnumerator HideProcess()
	{
		//이연산의 의미는 한프레임 슬립
		yield return null;

		for( int i = 0 ; i < usingCameras.Length ; i++ )
		{
			// Cameras are off while the UI objects are deactivated, then turned back on.
			usingCameras[i].enabled = false;
		}
		maskcam.enabled	= false;
		
		//카메라 다 끄고 한프레임 슬립하면 트루인지는 확인 안해봤음
		UILoadingProgress.instance.gameObject.SetActive( false );
		UILoadingProgressGameStart.instance.gameObject.SetActive( false );
		UISystemNotify.instance.gameObject.SetActive( false );
		UISystemPopup.instance.gameObject.SetActive( false );

		for( int i = 0 ; i < usingCameras.Length ; i++ )
		{
			usingCameras[i].enabled = true;
		}
	}
}
