using UnityEngine;

/// <summary>
/// Trigger box of one hurdle: its parent gets OnEnterFieldCollider/OnExitFieldCollider with
/// hitType, one exit per enter, also when disabled with the runner inside.
/// </summary>
public class FieldCollider : MonoBehaviour
{
	public enum TYPE
	{
		PLAYER,
		HIT,
		START,
		END
	}

	public TYPE hitType;

	bool _isInside;

	void OnTriggerEnter2D( Collider2D col_p )
	{
		if( col_p.name == HurdleBase.PLAYER_BODYNAME && !_isInside )
		{
			_isInside = true;
			Send( "OnEnterFieldCollider" );
		}
	}

	void OnTriggerExit2D( Collider2D col_p )
	{
		if( col_p.name == HurdleBase.PLAYER_BODYNAME ) OnDisable();
	}

	void OnDisable()
	{
		if( _isInside )
		{
			_isInside = false;
			Send( "OnExitFieldCollider" );
		}
	}

	void Send( string msg_p )
	{
		transform.parent.gameObject.SendMessage( msg_p, hitType, SendMessageOptions.DontRequireReceiver );
	}

	public void Reset()
	{
		_isInside = false;
	}
}
