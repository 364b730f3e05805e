/*
 * Holds three terrain camera references and a flag that Update checks each frame.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour {
	public Camera terrain_front;
	public Camera terrain;
	public Camera terrain_back;

	private bool _isCameraUpdate;

	void Start () {
	}
	
	void Update () {
		if(_isCameraUpdate) {
		}
	}
}
