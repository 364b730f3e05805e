/*
 * When the player reaches the END collider, stops the player, marks the tutorial complete and runs
 * a timed sequence. The sequence turns the player to face the crow's map body, locks the camera on
 * it, starts the map-scroll UI if one exists, hides the map body and then leaves the stage. The
 * waits add up to 5.8 seconds (1.5 + 1 + 1 + 0.3 + 2).
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class EndZone_Tutorial : HurdleBase 
{
	
	void Start () 
	{
		
	}
	
	override public void OnEnterFieldCollider(FieldCollider.TYPE type_p)
	{
		if(type_p == FieldCollider.TYPE.END)
		{
			Player.instance.SetRunable(false);
			Player.instance.isComplete_tutorial = true;
			StartCoroutine(TutorialEndProcess());
		}
	}
	
	IEnumerator TutorialEndProcess()
	{
		yield return new WaitForSeconds(1.5f);
		// The player flips only when the map body lies to its left.
		if(Crow.instance.mapBody.transform.position.x < Player.instance.gameObject.transform.position.x)
		{
			Player.instance.Flip(-1);
		}
		yield return new WaitForSeconds(1.0f);		
		CameraTracker.SetCameraLockPos(Crow.instance.mapBody.transform.position);
		yield return new WaitForSeconds(1.0f);
		if(UIMapTransitionInTutorial.instance != null)
		{
			UIMapTransitionInTutorial.instance.StartMapScrollTransition();
		}
		yield return new WaitForSeconds(0.3f);
		Crow.instance.mapBody.SetActive(false);
		
		yield return new WaitForSeconds(2);
		StageManager.instance.ExitFromThisStage();
	}
}
