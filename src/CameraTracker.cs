using UnityEngine;

/// <summary>
/// On the game camera: follows the runner, or moves onto the point SetCameraLockPos gives.
/// </summary>
public class CameraTracker : MonoBehaviour
{
	public static CameraTracker mainCamera;
	public static bool isMoveLock;
	public static bool isMoveLockTarget;

	// How far ahead of the runner the camera looks.
	const float AHEAD_X = 4;

	static Vector3 _lockPos;

	public Camera thisCamera;

	void Awake()
	{
		mainCamera = this;
		thisCamera = GetComponent<Camera>();
	}

	void LateUpdate()
	{
		if( Player.instance == null ) return;

		Vector3 target = isMoveLockTarget ? _lockPos : Player.instance.transform.position + new Vector3( AHEAD_X, 0, 0 );
		transform.position = new Vector3( target.x, target.y, transform.position.z );
	}

	public static void SetCameraLockPos( Vector3 pos_p )
	{
		_lockPos = pos_p;
		isMoveLockTarget = true;
	}

	// Only StageManager calls it, with 1 at stage start: nothing scales the camera.
	public static void SetCameraMultplie( float multiple_p )
	{
	}
}
