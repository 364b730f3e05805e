/*
 * A HIT entry stops all in-game items on the player; other collider types do nothing.
 */
using UnityEngine;

public class ItemRemoveZone : HurdleBase 
{

	override public void OnEnterFieldCollider(FieldCollider.TYPE type_p)
	{
		switch(type_p)
		{
		case FieldCollider.TYPE.HIT:
			Player.instance.itemStatusManager.StopAllInGameItems();
			break;
		}
	}
}
