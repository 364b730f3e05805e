/*
 * Locks player control while the player is inside this zone's HIT area, if the player is neither
 * dead nor about to die and lastRatingInThisStage is 0; with isUseOnce only the first qualifying
 * entry locks.
 */
using UnityEngine;

public class ControllLockZone : HurdleBase {

	public bool isUseOnce = false;

	bool _isUsed = false;
	
	void Start () {
		_isUsed = false;
	}
	
	public override void OnEnterFieldCollider (FieldCollider.TYPE type_p)
	{
		switch (type_p) {
		case FieldCollider.TYPE.HIT:
			if(!Player.instance.IsDie() 
			   && !Player.instance.IsPreDie() 
			   && !_isUsed
			   && PlayerInfo.lastRatingInThisStage == 0
			   ){

				if(isUseOnce){
					_isUsed = true;
				}

				Player.instance.SetControllLockZone(true);
			}

			break;
		}
	}
	
	public override void OnExitFieldCollider (FieldCollider.TYPE type_p)
	{
		
		switch (type_p) {
		case FieldCollider.TYPE.HIT:
			// Leaving always unlocks, even when the entry did not lock.
			Player.instance.SetControllLockZone(false);
			break;
		}
	}
}
