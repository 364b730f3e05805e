/*
 * Starts a game scene. It caps the frame rate at 40 and runs a timed sequence. At 1.6 s it hides
 * the loading overlay; at 3.5 s it plays the stage sound and start transition. At 4.1 s it shows
 * the touch guide, readies the player and records when the run began.
 */
using UnityEngine;
using System.Collections;

public class MainGame : MonoBehaviour
{
	#region DEPRECATED.
	private int				fpsCount;
	private float			limitFPSTime		= 2f;
	#endregion
	
	// Use this for initialization
	void Start ()
	{
		Application.targetFrameRate = 40;
		StartCoroutine(StartProcess());
	}
    #region NEW PROCESS
    private IEnumerator StartProcess()
    {
        yield return new WaitForSeconds(0.1f);
        yield return new WaitForSeconds(1.5f);
        UILoadingProgressGameStart.SetActive(false);
        yield return new WaitForSeconds(1.9f);
        AudioManager.PlaySound(AudioManager.SOUND.STAGE_SHOW);
        StageManager.instance.PlayGameStartTransition();
        yield return new WaitForSeconds(.6f);
        UIMainGame.instance.ShowTouchGuid();
        Player.instance.SetReady();
        // -1 marks an unset start time, so an existing value is kept rather than overwritten.
        if (UIMainGame.instance.timeStartRun == -1.0)
        {
            UIMainGame.instance.timeStartRun = Time.realtimeSinceStartup;
        }
    }
    #endregion
	// Update is called once per frame
	void Update ()
	{
	}
}
