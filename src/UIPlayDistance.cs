/*
 * Maps distances along a stage onto a horizontal progress bar between a start icon and an end
 * icon, placing the player, boss and checkpoint markers. The caller passes current and total
 * distance. RefreshPlayer also stores the total in a static field so RefreshCheckPoint can place
 * the checkpoint later. The checkpoint distance is static as well, so every instance shares it and
 * it survives scene loads.
 */
using UnityEngine;


public class UIPlayDistance : MonoBehaviour {

	public GameObject playerIcon;

	public GameObject bossIcon;
	public GameObject startIcon;
	public GameObject endIcon;

	public GameObject checkPointIcon;

	/// <summary>
	/// Bar width in local units, end x minus start x; start -200 and end 200 give 400.
	/// </summary>
	float _total = 0;

	private Vector3 _playerPos = new Vector3();
	private Vector3 _bossPos = new Vector3();
	private Vector3 _checkPos = new Vector3();
	
	private static float checkPointDistance = 0;
	private static float totalDistance = 0;

	void Start () {

		_total = endIcon.transform.localPosition.x - startIcon.transform.localPosition.x;

		_playerPos = playerIcon.transform.localPosition;
		if(bossIcon != null){		
			_bossPos = bossIcon.transform.localPosition;
			
			bossIcon.SetActive(false);
		}
		
		checkPointIcon.SetActive (false);
	}
	
	public void SetCheckPoint(float distance_p){
		checkPointIcon.SetActive (true);
		// Marks the checkpoint where the player icon stands now, offset by -0.1 in z, and resets
		// the player's revive count.
		checkPointIcon.transform.position = playerIcon.transform.position + (Vector3.back * 0.1f);
		checkPointDistance = distance_p;
		Player.instance.ResetReviveNum ();
	}
	
	public void RefreshCheckPoint(){
		// Does nothing until a positive checkpoint distance is set. The ratio uses the total from
		// the latest RefreshPlayer.
		if (checkPointDistance > 0) {
			checkPointIcon.SetActive (true);
			_checkPos.x = checkPointDistance / totalDistance * _total + startIcon.transform.localPosition.x;
			_checkPos.y = checkPointIcon.transform.localPosition.y;
			_checkPos.z = checkPointIcon.transform.localPosition.z;
			checkPointIcon.transform.localPosition = _checkPos;
		}
	}

	public void RefreshPlayer(float now_p, float total_p)
	{

		totalDistance = total_p;

		if (now_p > total_p) {
			now_p = total_p;
		}
		
		// With a bar of 400 starting at -200, 30 of 60 gives 0.5 × 400 − 200 = 0. The clamps below
		// keep the icon within the bar for negative or overshooting input.
		_playerPos.x = now_p / total_p * _total + startIcon.transform.localPosition.x;
		
		if (_playerPos.x < startIcon.transform.localPosition.x) {
			_playerPos.x = startIcon.transform.localPosition.x;
		}
		
		if (_playerPos.x > _total + startIcon.transform.localPosition.x) {
			_playerPos.x = _total + startIcon.transform.localPosition.x;
		}

		playerIcon.transform.localPosition = _playerPos;
	}	

	public void RefreshBoss(float now_p, float total_p)
	{

		// The boss icon stays hidden until the first positive boss distance arrives. It is then
		// shown and placed with the same mapping and clamps as the player.
		if(now_p > 0) {
			if(bossIcon != null && bossIcon.activeSelf == false){
				bossIcon.SetActive(true);
			}




			_bossPos.x = now_p / total_p * _total + startIcon.transform.localPosition.x;
			
			
			
			if(_bossPos.x < startIcon.transform.localPosition.x)
				_bossPos.x = startIcon.transform.localPosition.x;
			

			
			
			if(_bossPos.x > _total + startIcon.transform.localPosition.x)
				_bossPos.x = _total + startIcon.transform.localPosition.x;
			

			if(bossIcon != null){
				bossIcon.transform.localPosition = _bossPos;
			}
		}
		
	}
	
}
