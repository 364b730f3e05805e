/*
 * Probes terrain around the player with six line casts and stores the results as bits in one Xint,
 * which the IsTangent methods then read. Init must run first to create the Xint. UpdateStatus is
 * then called with the horizontal direction whenever contacts should be refreshed, and each query
 * reports what the latest call found. The bits are 0x08 top, 0x04 bottom, 0x02 left-top, 0x20
 * left-bottom, 0x01 right-top and 0x10 right-bottom.
 */
using UnityEngine;

public class PlayerActionManager : MonoBehaviour
{
	/// <summary>
	/// Each rayChecker array needs at least two objects: element 0 is the line cast's start and
	/// element 1 its end.
	/// </summary>
	public GameObject[] rayChecker_Top;
	public GameObject[] rayChecker_Bottom;
	public GameObject[] rayChecker_LeftTop;
	public GameObject[] rayChecker_LeftBot;
	public GameObject[] rayChecker_RightTop;
	public GameObject[] rayChecker_RightBot;

	
	Ray2D rayBot;
	
	//hit측정에 사용함.
	Xint _approachEdge;

	bool tmpBool;
	
	// Use this for initialization
	public void Init ()
	{
		_approachEdge = new Xint( 0 );
	}

	public void UpdateStatus (float dir_p)
	{
		if(Physics2D.Linecast(rayChecker_Top[0].transform.position, rayChecker_Top[1].transform.position, 1<< LayerMask.NameToLayer("terrain") ))
		{
			_approachEdge.Set( _approachEdge | 0x08 );
		}else
		{
			// Masking with 0x07 also clears 0x10 and 0x20, but the side checks later in this same
			// call write those bits again.
			_approachEdge.Set( _approachEdge.Get() & 0x07 );
		}

		// The bottom counts as touching when either static terrain or moving terrain lies on the
		// line.
		if(Physics2D.Linecast(rayChecker_Bottom[0].transform.position, rayChecker_Bottom[1].transform.position, 1<< LayerMask.NameToLayer("terrain") ) || 
			Physics2D.Linecast(rayChecker_Bottom[0].transform.position, rayChecker_Bottom[1].transform.position, 1<< LayerMask.NameToLayer("terrain_moving") ))
		{
			_approachEdge.Set( _approachEdge | 0x04 );
		}else
		{
			_approachEdge.Set( _approachEdge.Get() & 0xFB);
		}
	
		// Side rays are cast only toward the direction of travel. A zero or opposite direction
		// clears both bits for that side, so a dir_p of 0 leaves both sides clear.
		if( dir_p < 0 )
		{
			if(Physics2D.Linecast(rayChecker_LeftTop[0].transform.position, rayChecker_LeftTop[1].transform.position, 1<< LayerMask.NameToLayer("terrain") ))
			{
				_approachEdge.Set( _approachEdge | 0x02 );
			}else
			{
				_approachEdge.Set( _approachEdge.Get() & 0xFD );
			}

			if(Physics2D.Linecast(rayChecker_LeftBot[0].transform.position, rayChecker_LeftBot[1].transform.position, 1<< LayerMask.NameToLayer("terrain") ))
			{
				_approachEdge.Set( _approachEdge | 0x20 );
			}else
			{
				_approachEdge.Set( _approachEdge.Get() & 0xDF );
			}
		}else
		{
			_approachEdge.Set( _approachEdge.Get() & 0xFD );
			_approachEdge.Set( _approachEdge.Get() & 0xDF );
		}
		
		if( dir_p > 0 )
		{
			if(Physics2D.Linecast(rayChecker_RightTop[0].transform.position, rayChecker_RightTop[1].transform.position, 1<< LayerMask.NameToLayer("terrain") ))
			{
				_approachEdge.Set( _approachEdge.Get() | 0x01 );
			}else
			{
				_approachEdge.Set( _approachEdge.Get() & 0xFE );
			}			
			if(Physics2D.Linecast(rayChecker_RightBot[0].transform.position, rayChecker_RightBot[1].transform.position, 1<< LayerMask.NameToLayer("terrain") ))
			{
				_approachEdge.Set( _approachEdge.Get() | 0x10 );
			}else
			{
				_approachEdge.Set( _approachEdge.Get() & 0xEF );
			}
		}else
		{
			_approachEdge.Set( _approachEdge.Get() & 0xFE );
			_approachEdge.Set( _approachEdge.Get() & 0xEF );
		}
	}
	
	public bool IsTangentTop()
	{
		// This is true only when bit 0x08 is set; for example, 0x0C | 0xF7 gives 0xFF. The other
		// queries use the same mask for their own bit.
		return (_approachEdge | 0xF7) == 0xFF;
	}
	
	public bool IsTangentBottom()
	{
		return (_approachEdge | 0xFB) == 0xFF;
	}
	
	public bool IsTangentLeft()
	{
		return (_approachEdge | 0xFD) == 0xFF;
	}
	
	public bool IsTangentRight()
	{
		return (_approachEdge | 0xFE) == 0xFF;
	}
	
	public bool IsTangentBottomLeft()
	{
		return (_approachEdge | 0xDF) == 0xFF;
	}
	
	public bool IsTangentBottomRight()
	{
		return (_approachEdge | 0xEF) == 0xFF;
	}
}
