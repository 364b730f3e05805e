/*
 * Models a straight wire between two endpoints that the player can grab and slide along. Start
 * orders the endpoints by height, derives the slope and the sliding direction, and calls Resize to
 * fit the wire and holder sprites to the anchors. GetParrelPosWorldY then gives the wire's height
 * at any x. Collider enter and exit events grab or release the player until SetLock is called.
 */
using UnityEngine;

public class Rappel : HurdleBase
{
	public GameObject objPos0;
	public GameObject objPos1;

	public GameObject objPosWire0;
	public GameObject objPosWire1;

	public tk2dTiledSprite wireSprite;
	public GameObject wireHolderSprite0;
	public GameObject wireHolderSprite1;

	public GameObject[] wireHolderSprites0ByTheme;
	public GameObject[] wireHolderSprites1ByTheme;

	public Vector3 posStart = new Vector3();
	public Vector3 posEnd = new Vector3();

	Vector3 d = new Vector3();
	float slopeValue;

	bool _isLock;
	float _dir = 1;

	Vector3 _reziseScale = new Vector3( 1, 1, 1 );

	float _wireWidth;

	void Start ()
	{
		if( objPos0.transform.position.y >= objPos1.transform.position.y )
		{
			posStart = objPos0.transform.position;
			posEnd = objPos1.transform.position;
		}else
		{
			posStart = objPos1.transform.position;
			posEnd = objPos0.transform.position;			
		}
		
		d.x = posEnd.x - posStart.x;
		d.y = posEnd.y - posStart.y;

		// With a vertical wire (equal x), this float division yields infinity or NaN.
		slopeValue = d.y / d.x;
		
		_isLock = false;	

		// _dir is 1 when the wire descends to the right and -1 when it descends to the left.
		if( posStart.x <= posEnd.x )
			_dir = 1;
		else
			_dir = -1;

		Resize();
	}

	void MSG_RefreshTheme( int themeNum_p )
	{
		// Both theme arrays must be at least as long as the first one, and themeNum_p must be a
		// valid index into them.
		for( int i = 0; i < wireHolderSprites0ByTheme.Length; i++ )
		{
			wireHolderSprites0ByTheme[ i ].gameObject.SetActive( false );
			wireHolderSprites1ByTheme[ i ].gameObject.SetActive( false );
		}
		wireHolderSprites0ByTheme[ themeNum_p ].gameObject.SetActive( true );
		wireHolderSprites1ByTheme[ themeNum_p ].gameObject.SetActive( true );
	}
	
	public void Resize ()
	{
		// This undoes the parent's x scale, so the tiled wire's length is set only through
		// dimensions; a parent x scale of 2 gives 0.5.
		_reziseScale.x = 1 / gameObject.transform.localScale.x;
		_reziseScale.y = wireSprite.gameObject.transform.localScale.y;
		_reziseScale.z = wireSprite.gameObject.transform.localScale.z;

		wireSprite.gameObject.transform.localScale = _reziseScale;
	
		_wireWidth = ( Vector3.Distance( objPosWire0.transform.position, objPosWire1.transform.position ) );
		// The width is the anchor distance times 100, so anchors 3 units apart give a width of
		// 300.
		wireSprite.dimensions = new Vector2( _wireWidth*100, wireSprite.dimensions.y );


		_reziseScale.x = 1 / gameObject.transform.localScale.x;
		_reziseScale.y = 1 / gameObject.transform.localScale.y;
		_reziseScale.z = 1 / gameObject.transform.localScale.z;

		wireHolderSprite0.gameObject.transform.localScale = _reziseScale;
		wireHolderSprite1.gameObject.transform.localScale = _reziseScale;

		wireHolderSprite0.gameObject.transform.position = objPosWire0.gameObject.transform.position;
		wireHolderSprite1.gameObject.transform.position = objPosWire1.gameObject.transform.position;
	}
	
	float dx_GetParrelPosWorldY;
	public float GetParrelPosWorldY( float worldX_p )
	{
		dx_GetParrelPosWorldY = worldX_p - posStart.x;
		// This is the point-slope form through posStart. With posStart (0,5) and posEnd (4,1), the
		// slope is -1, and x = 2 gives 3.
		return ( dx_GetParrelPosWorldY * slopeValue ) + posStart.y;
	}

	public void SetLock( )
	{
		_isLock = true;
	}

	public override void OnEnterFieldCollider( FieldCollider.TYPE type_p )
	{
		// Once SetLock has run, enter and exit events are ignored; only Start sets _isLock back to
		// false.
		if( _isLock == false )
		{
			switch( type_p )
			{
				case FieldCollider.TYPE.HIT:
					if( Player.instance.IsLive() && !Player.instance.isRopeGrab && !Player.instance.isRappelGrab )
						Player.instance.RappelGrab( this, _dir );
					break;
			}
		}
	}

	public override void OnExitFieldCollider (FieldCollider.TYPE type_p)
	{
		if( _isLock == false )
		{
			switch( type_p )
			{
			case FieldCollider.TYPE.HIT:
				// This releases the player on any exit from the hit collider, without checking
				// which wire was grabbed.
				Player.instance.RappelUnGrab();
				break;
			}
		}
	}
}
