/*
 * Star pickup that adds its score to the stage total 0.1 s after starting and to the collected
 * count when picked up. Under the magnet it is pulled to the player over 0.6 seconds by easing its
 * world coordinates. Collection plays effects and a sound, spawns UI star effects, hides the body,
 * schedules deactivation and registers the object with CheckPoint as resettable. MSG_Reset
 * restores it and subtracts its score from the collected count.
 */
using UnityEngine;
using System.Collections;

public class Item_Star : ItemBase
{
	public GameObject itemBody;
	public int score = 1;
	bool isReady = true;
	public StarManager manager;
	public ParticleSystem effHit;
	public EffectLoader eff;

	bool _isMagnetism;
	float _timeMagnetismStart;
	Vector3 _magnetismStartPos;
	Vector3 _magnetismEndPos;
	Vector3 _magnetismMovingPos = new Vector3();
	
	void Start () 
	{
		Init();
	}
	
	void Init()
	{
		base.Init();
		StartCoroutine(SaveStarNum());
	}
	
	IEnumerator SaveStarNum()
	{
		yield return new WaitForSeconds(0.1f);
		StageManager.instance.AddTotalStarNum(score);
	}
	
	void MSG_Reset()
	{
		// Stopping coroutines cancels a pending Disable, so the star isn't deactivated after being
		// restored.
		StopAllCoroutines();
		SetToStartPosition();
		SetToStartParentAndPosition();
		StageManager.instance.AddGettingStarNum(-score);
		this.itemBody.SetActive(true);
		isReady = true;
		_isMagnetism = false;
		if(effHit != null)
		{
			effHit.Stop();
		}
		if(eff != null)
		{
			eff.Stop();
		}
	}
	
	void MSG_StartMagnetism()
	{
		// The pull starts only for an uncollected star, while the player isn't ready, and only
		// once until reset or pickup.
		if(isReady && !Player.instance.IsReady() && !_isMagnetism)
		{	
			_isMagnetism = true;
			_timeMagnetismStart = Time.time;
			Util.GoToRootTransform(this.gameObject);
			// The start position is read after the move to the root transform.
			_magnetismStartPos = this.gameObject.transform.position;
			_magnetismMovingPos.z = Player.instance.gameObject.transform.position.z + 0.1f;
			this.gameObject.transform.localEulerAngles = Vector3.zero;
		}
	}
	
	void Update()
	{
		if(_isMagnetism)
		{
			_magnetismEndPos = Player.instance.gameObject.transform.position;
			// Past 0.6 s the star sits on the player each frame. Before that, easeIn gets elapsed
			// time, the start value, the distance to the player's current position, 2 and the 0.6
			// s duration; the end point follows a moving player.
			if(_timeMagnetismStart + 0.6f < Time.time)
			{
				worldX = _magnetismEndPos.x;
				worldY = _magnetismEndPos.y;
			}
			else
			{
				worldX = (MathDatas.easeIn(Time.time - _timeMagnetismStart, _magnetismStartPos.x, _magnetismEndPos.x - _magnetismStartPos.x, 2f, 0.6f));
				worldY = (MathDatas.easeIn(Time.time - _timeMagnetismStart, _magnetismStartPos.y, _magnetismEndPos.y - _magnetismStartPos.y, 2f, 0.6f));
			}
			RenderWorldPos();
		}
	}
	
	Vector3 _tmpPos;
	
	override public void OnEnterFieldCollider(FieldCollider.TYPE type_p)
	{
		GettingItem();
	}
	
	void GettingItem()
	{
		if(isReady)
		{
			_isMagnetism = false;
			isReady = false;
			if(effHit != null)
			{
				effHit.Play();
			}
			if(eff != null)
			{
				eff.PlayAbs();
			}
			this.itemBody.SetActive(false);
			StageManager.instance.AddGettingStarNum(score);
			Player.instance.CheckPetSkillActive("SHIELD_PLUS_AT_GOT_STAR");
			if(score > 1)
			{
				AudioManager.PlaySound(AudioManager.SOUND.BIGSTAR);
			}
			else
			{
				// Random.Range with ints returns 0..4: 1 gives STAR_2, 2 gives STAR_3, and 0, 3
				// and 4 give STAR_1, so STAR_1 has a 3 in 5 chance.
				switch (Random.Range(0, 5))
				{
				case 1:  
					AudioManager.PlaySound(AudioManager.SOUND.STAR_2); 
					break;
				case 2:  
					AudioManager.PlaySound(AudioManager.SOUND.STAR_3);
					break;
				default: 
					AudioManager.PlaySound(AudioManager.SOUND.STAR_1); 
					break;
				}
			}
			StartCoroutine(Disable());
			// The screen position anchors the UI star effects.
			_tmpPos = CameraTracker.mainCamera.camera.WorldToScreenPoint(gameObject.transform.position);
			if(PlayerInfo.stageType != "BONUS")
			{
				// At most 10 effects play per star (score 25 plays 10), and none in BONUS stages.
				for(int i=0; i<score && i<10; i++)
				{
					UIMainGame.instance.PlayGetStarEffect(_tmpPos);
				}
			}
			CheckPoint.AddResetableItems(this.gameObject);
		}
	}
	
	IEnumerator Disable()
	{
		yield return new WaitForSeconds(1);
		gameObject.SetActive(false);
	}
}
