/*
 * Fireball hazard that stays idle until a START collider fires it, then moves each frame by
 * fireSpeed scaled by frame time. Its sound plays once: either right at the trigger or, with
 * isPlaySoundInCamera, on the first frame it falls inside a viewport window sized by
 * soundCheckCameraScale. A HIT removes it and damages the player unless the player is strong.
 * MSG_Reset returns it to idle.
 */
using UnityEngine;

public class FireBall : HurdleBase 
{
	public EffectLoader eff;	
	public Vector3 fireSpeed = new Vector3(-5f, 0f, 0f);
	Vector3 fireSpeedInTime = new Vector3(0f, 0f, 0f);
	public bool isDontDestroy = false;
	public bool isMute = false;
	
	public bool isPlaySoundInCamera = true;
	public float soundCheckCameraScale = 1;
	
	public float soundDelay = 0;
	bool _isPlayedSound = false;
	
	void Start () 
	{
		
	}
	
	void MSG_Reset()
	{
		status = TYPE.IDLE;
		_isPlayedSound = false;
		eff.Stop();
	}
	
	Vector3 _viewPort;
	TYPE _initStatus = TYPE.IDLE;
	
	void Update () 
	{
		if(status == TYPE.START)
		{
			// Example: fireSpeed.x of -5 at 60 fps moves about -0.083 units per frame; z is never
			// set and stays 0.
			fireSpeedInTime.x = fireSpeed.x * Time.deltaTime;
			fireSpeedInTime.y = fireSpeed.y * Time.deltaTime;
			transform.Translate(fireSpeedInTime);
			
			if(!isMute && isPlaySoundInCamera && !_isPlayedSound)
			{
				_viewPort = CameraTracker.mainCamera.thisCamera.WorldToViewportPoint(this.gameObject.transform.position);
				
				// Scale 1 gives the window 0..1, the visible screen; scale 1.5 widens it to
				// -0.5..1.5 on both axes.
				if(_viewPort.x >= 1 - soundCheckCameraScale && _viewPort.x <= soundCheckCameraScale 
				   && _viewPort.y >= 1 - soundCheckCameraScale && _viewPort.y <= soundCheckCameraScale && !_isPlayedSound)
				{
					_isPlayedSound = true;
					AudioManager.PlaySound(AudioManager.SOUND.FIREBALL);
				}
			}
		}
	}
	
	public void Die()
	{
		// With isDontDestroy the fireball stays active and in START, so a later HIT can damage the
		// player again.
		if(!isDontDestroy)
		{
			status = TYPE.DIE;
			this.gameObject.SetActive(false);
		}
	}
	
	override public void OnEnterFieldCollider(FieldCollider.TYPE type_p)
	{
		switch(type_p)
		{
		case FieldCollider.TYPE.START:
			eff.Play();
			status = TYPE.START;
			if(!isMute && !isPlaySoundInCamera)
			{
				AudioManager.PlaySound(AudioManager.SOUND.FIREBALL);
			}
			break;
		case FieldCollider.TYPE.HIT:
			if(status == TYPE.START)
			{
				if(Player.instance.IsStrong())
				{
					Die();
				}
				else if(Player.instance.IsDamagable())
				{
					Player.instance.Damage("FIREBALL");
					Die();
				}
			}
			break;
		}		
	}
}
