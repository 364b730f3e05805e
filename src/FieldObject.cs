/*
 * Stores a stage object's start parent, local pose and world x/y, so it can be put back later or
 * moved to stored world coordinates.
 */
using UnityEngine;

public class FieldObject : MonoBehaviour
{
	public float worldX;
	public float worldY;

	Transform _startParent;
	Vector3 _startPos;
	Vector3 _startAngles;

	public void Init()
	{
		_startParent = transform.parent;
		_startPos = transform.localPosition;
		_startAngles = transform.localEulerAngles;
		worldX = transform.position.x;
		worldY = transform.position.y;
	}

	public void RenderWorldPos()
	{
		transform.position = new Vector3( worldX, worldY, transform.position.z );
	}

	public void SetToStartPosition()
	{
		transform.localPosition = _startPos;
		transform.localEulerAngles = _startAngles;
	}

	/// <summary>
	/// The parent is restored first so that the saved local pose lands in the original parent's
	/// space; worldX and worldY are then refreshed.
	/// </summary>
	public void SetToStartParentAndPosition()
	{
		transform.parent = _startParent;
		SetToStartPosition();
		worldX = transform.position.x;
		worldY = transform.position.y;
	}
}
