/*
 * Any collider entry hides both the foothold and the wall; MSG_Reset shows both again.
 */
using UnityEngine;


public class FootHoldDoor : HurdleBase 
{
	public GameObject pnlFootHold;
	public GameObject pnlWall;
	
	void MSG_Reset()
	{
		this.pnlFootHold.gameObject.SetActive(true);
		this.pnlWall.gameObject.SetActive(true);
	}
	
	override public void OnEnterFieldCollider(FieldCollider.TYPE type_p)
	{
		this.pnlFootHold.gameObject.SetActive(false);
		this.pnlWall.gameObject.SetActive(false);
	}
}
