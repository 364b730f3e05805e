using UnityEngine;

/// <summary>
/// Pause menu. Game time stops while it is open; closing restores it and clears the HUD button lock
/// that UIMainGame.Pause set.
/// </summary>
public class UIPopupPause : MonoBehaviour
{
	public GameObject body;
	public GameObject btnContinue;

	public void Open()
	{
		gameObject.SetActive( true );
		UIEventListener.Get( btnContinue ).onClick = OnClickContinue;
		Time.timeScale = 0;
	}

	public void Close()
	{
		gameObject.SetActive( false );
		Time.timeScale = 1;
		UIMainGame.instance.SetButtonLock( false );
	}

	public void OnClickContinue( GameObject go_p )
	{
		Close();
	}
}
