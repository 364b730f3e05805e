/*
 * Registers itself with the player as a gravity acceleration zone on collider entry and
 * unregisters on exit, whatever the collider type.
 */
using UnityEngine;


public class GravityAccelerator : MonoBehaviour 
{
	public bool isOnlyUseLanding = false;
	public float gravityMultiply = 10f;
	
	void OnEnterFieldCollider(FieldCollider.TYPE type_p)
	{
		Player.instance.AddGravityAccelZone(this);
	}
	
	void OnExitFieldCollider(FieldCollider.TYPE type_p)
	{
		Player.instance.RemoveGravityAccelZone(this);
	}
}
