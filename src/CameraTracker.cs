using UnityEngine;

/// <summary>
/// On the game camera: follows the runner, or moves onto the point SetCameraLockPos gives.
/// isMoveLock holds the camera where it is.
/// </summary>
public class CameraTracker : MonoBehaviour
{
	public static CameraTracker mainCamera;
	public static bool isMoveLock;
	public static bool isMoveLockTarget;

	static Vector3 _lockPos;
	static float _multiple = 1;

	public Camera thisCamera;
	public float aheadX = 4;

	void Awake()
	{
		mainCamera = this;
		thisCamera = GetComponent<Camera>();
	}

	void LateUpdate()
	{
		if( isMoveLock || Player.instance == null ) return;

		Vector3 target = isMoveLockTarget ? _lockPos : Player.instance.transform.position + new Vector3( aheadX * _multiple, 0, 0 );
		transform.position = new Vector3( target.x, target.y, transform.position.z );
	}

	public static void SetCameraLockPos( Vector3 pos_p )
	{
		_lockPos = pos_p;
		isMoveLockTarget = true;
	}

	/// <summary>
	/// Scales how far ahead of the runner the camera looks.
	/// </summary>
	public static void SetCameraMultplie( float multiple_p )
	{
		_multiple = multiple_p;
	}
}
