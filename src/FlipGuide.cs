/*
 * Marker that sets the player's flip reservation when the player enters its collider: true for
 * LEFT, false for anything else. It also mirrors an optional sprite panel to show the direction
 * and toggles that panel for visibility. Start applies the values set in the inspector.
 */
using UnityEngine;


public class FlipGuide : HurdleBase 
{
	public enum DIR
	{
		LEFT = -1,
		RIGHT = 1
	}
	public DIR dir;
	public bool visible = true;
	public GameObject pnlSprite;
	public SpriteRenderer sRenderer;
	Vector3 scale = new Vector3(1,1,1);
	
	void Start () 
	{
		RefreshVisible();
		RefreshDir();
	}
	
	public void SetDirLeft()
	{
		dir = DIR.LEFT;
		RefreshDir();
	}
	
	public void SetDirRight()
	{
		dir = DIR.RIGHT;
		RefreshDir();
	}
	
	public void SetVisible(bool visible_p)
	{
		visible = visible_p;
		if(this.pnlSprite != null)
		{
			if(visible_p)
			{
				this.pnlSprite.SetActive(true);
			}
			else
			{
				this.pnlSprite.SetActive(false);
			}
		}
	}
	
	private void RefreshDir()
	{
		switch(dir)
		{
		case DIR.LEFT:
			// LEFT mirrors the panel with x scale -1; every other value uses 1. The shared scale
			// vector keeps y and z at 1.
			scale.x = -1f;
			if(this.pnlSprite != null)
			{
				this.pnlSprite.transform.localScale = scale;
			}
			break;
		default:
			scale.x = 1f;
			if(this.pnlSprite != null)
			{
				this.pnlSprite.transform.localScale = scale;
			}
			break;			
		}
	}
	
	public void RefreshVisible()
	{
		SetVisible(visible);
	}
	
	override public void OnEnterFieldCollider(FieldCollider.TYPE type_p)
	{
		// type_p is ignored, so entry through any collider type sets the reservation.
		switch(dir)
		{
		case DIR.LEFT:
			Player.instance.SetFlipResetvation(true);
			break;
		default:
			Player.instance.SetFlipResetvation(false);
			break;
		}
	}
}
