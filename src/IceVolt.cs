/*
 * Ice spike hazard animated with a Spine skeleton. Start either leaves it hidden to wait for its
 * trigger or shows it at once and disables the trigger. It shows at once when it isn't a stick-out
 * spike, when the trigger is inactive, or when the trigger is over 20 units away. A START collider
 * plays "up". A HIT damages a damageable player or breaks the spike under a strong one. Update
 * hides the skeleton object when it is far out of view.
 */
using UnityEngine;

public class IceVolt : HurdleBase 
{
	public GameObject aniBody;
	public SkeletonAnimation skelAni;
	public EffectLoader eff;
	bool _isResetable = true;
	public bool isStickOut = true;
	bool _isDie = false;	
	
	Vector3 _viewPort;
	/// <summary>
	/// Scale 2 gives the viewport window -1..2: one extra screen width and height of margin on each
	/// side.
	/// </summary>
	float _viewPortScale = 2.0f;
	
	public FieldCollider trigger;
	
	void Start () 
	{
		aniBody.SetActive(false);
		_isDie = false;
		status = TYPE.IDLE;
		
		if(!isStickOut || !trigger.gameObject.activeSelf || Vector3.Distance(gameObject.transform.position, trigger.gameObject.transform.position) > 20f)
		{
			trigger.gameObject.SetActive(false);
			aniBody.SetActive(true);
		
			_isResetable = false;
		}
	}
	
	void MSG_Reset()
	{
		status = TYPE.IDLE;
		_isDie = false;
		// Spikes shown at Start are not resettable and keep their current animation on reset.
		if(_isResetable)
		{
			skelAni.state.SetAnimation(0, "idle", true);
		}
	}
	
	void StartAction()
	{
		// Only IDLE can start, so repeated START entries don't restart "up" or the effect.
		if(status == TYPE.IDLE)
		{
			status = TYPE.START;
			aniBody.SetActive(true);
			skelAni.state.SetAnimation(0, "up", false);
			eff.Play();
		}
	}
	
	void Die()
	{
		if(!_isDie)
		{
			_isDie = true;
			AudioManager.PlaySound(AudioManager.SOUND.ROCK_CRASH);
			skelAni.Reset();
			skelAni.state.SetAnimation(0, "break", false);
		}
	}
	
	void Update () 
	{
		_viewPort = CameraTracker.mainCamera.thisCamera.WorldToViewportPoint(gameObject.transform.position);
		
		if(_viewPort.x >= 1 - _viewPortScale && _viewPort.x <= _viewPortScale 
			&& _viewPort.y >= 1 - _viewPortScale && _viewPort.y <= _viewPortScale)
		{
			if(!skelAni.gameObject.activeSelf)
			{
				skelAni.gameObject.SetActive(true);
			}
		}
		else if(skelAni.gameObject.activeSelf)
		{
			skelAni.gameObject.SetActive(false);
		}
	}
	
	override public void OnEnterFieldCollider(FieldCollider.TYPE type_p)
	{
		if(!_isDie)
		{
			switch(type_p)
			{
			case FieldCollider.TYPE.START:
				StartAction();
				break;
			case FieldCollider.TYPE.HIT:
				// Damage is checked before strength, so a player who is both damageable and strong
				// takes damage.
				if(Player.instance.IsDamagable())
				{
					Player.instance.Damage("ICEVOLT");
				}
				else if(Player.instance.IsStrong())
				{
					Die();
				}
				break;
			}
		}
	}
}
