/*
 * Collectible power-up whose sprite is chosen by kind. Entering any collider collects it once: it
 * plays the effect, hides the body, passes sec to the matching item status call or adds a life,
 * and deactivates the object a second later. MSG_Reset makes it collectible again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Item : HurdleBase 
{
	public GameObject itemBody;
	public SpriteRenderer sr;
	bool isReady = true;
	public EffectLoader eff;
	public enum KIND
	{
		BIG,
		BOOSTER,
		MAGNET,
		TREASUREBOX,
		LIFE
	}
	public KIND kind;
	public Sprite[] items;
	
	public float sec = 1;
	
	void Start () 
	{
		RefreshVisible();
	}
	
	void MSG_Reset()
	{
		status = TYPE.IDLE;
		this.itemBody.SetActive(true);
		isReady = true;
	}
	
	public void RefreshVisible()
	{
		// items must follow KIND order and have an entry for each kind used; for example, MAGNET
		// reads items[2].
		sr.sprite = items[(int)kind]; 
	}
	
	public void ChangeItemKind(KIND kind_p)
	{
		this.kind = kind_p;
		RefreshVisible();
	}
	
	public void ChangeItemNext()
	{
		// Cycles only between BIG and BOOSTER: the kind after BOOSTER wraps to BIG. Any later kind
		// also goes to BIG.
		this.kind = this.kind + 1;
		if(this.kind > KIND.BOOSTER)
		{
			this.kind = KIND.BIG;
		}
		RefreshVisible();
	}
	
	override public void OnEnterFieldCollider(FieldCollider.TYPE type_p)
	{
		GettingItem();
	}
	
	void GettingItem()
	{
		// isReady stays false until MSG_Reset, so later entries do nothing.
		if(isReady)
		{
			isReady = false;
			eff.Play();
			this.itemBody.SetActive(false);
			StartCoroutine(Disable());
			switch(kind)
			{
			case KIND.BOOSTER:
				Player.instance.itemStatusManager.StartBooster(sec);
				break;
			case KIND.BIG:
				Player.instance.itemStatusManager.StartBig(sec);
				break;
			case KIND.MAGNET:
				Player.instance.itemStatusManager.StartMagnet(sec);
				break;
			case KIND.TREASUREBOX:
				// TREASUREBOX only hides the body and plays the effect.
				break;
			case KIND.LIFE:
				Player.instance.AddLife(1);
				break;
			}
		}
	}
	
	IEnumerator Disable()
	{
		yield return new WaitForSeconds(1);
		gameObject.SetActive(false);
	}
}
