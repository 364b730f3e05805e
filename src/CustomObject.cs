/*
 * Coordinates a configurable level object. When it starts, it relays the start to its listed child
 * objects. It also switches its rigidbody to dynamic physics when a gravity core is set, and plays
 * an optional sound and particle effect, each with an optional delay. Objects with neither trigger
 * flag start themselves shortly after Start; the others wait for a START collider entry or a start
 * relayed from another object. A HIT collider entry damages the player.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;

public class CustomObject : MonoBehaviour {

	public SkeletonAnimation skelAni;
	public GameObject aniBody;

	public Rigidbody2D rb;
	public FieldMover mover;
	public FieldRotater rotater;
	public FieldTracker tracker;
	public FieldScaler scaler;
	public FieldCollider trigger;
	public FieldCollider trigger_monster;
	public FieldCollider damager;
	public FieldGravityCore core;

	public FieldInvisibleTerrain invisibleTerrain;
	public GameObject terrain;
	public GameObject monsterbody;

	public AudioManager.SOUND soundOnStart;
	public float soundOnStartDelaySec;

	/// <summary>
	/// When either flag is set, the object does not start itself and waits for a START entry or a
	/// relay from a parent object.
	/// </summary>
	public bool isExistTrigger = false;
	public bool isExistTrigger_monster = false;

	public CustomObject triggerParent;
	public CustomObject triggerParent_monster;

	public List<CustomObject> triggerChildren = new List<CustomObject>();
	public List<CustomObject> triggerChildren_monster = new List<CustomObject>();

	public ParticleSystem effectParticle;
	public float effectOnStartDelaySec;

	/// <summary>
	/// Loop counter shared by both relay loops in MSG_StartAction.
	/// </summary>
	private int _i;




	void Awake () {
		
	}
	
	void Start () {

		if(!isExistTrigger && !isExistTrigger_monster){
			
			StartCoroutine(AutoStartAction());
			
		}
	}

	private IEnumerator AutoStartAction()
	{
		// Sent through SendMessage, so every component on this GameObject with an MSG_StartAction
		// method receives it, not only this one.
		yield return new WaitForSeconds(0.1f);
		SendMessage("MSG_StartAction", SendMessageOptions.DontRequireReceiver);
	}

	void MSG_Reset()
	{
		if(trigger != null)	
			trigger.Reset();
	}

	void MSG_StartAction(){


		// Relays the start to each listed child. Null entries are skipped, and a child without a
		// receiver is ignored because of DontRequireReceiver.
		for(_i=0; _i<triggerChildren.Count; _i++){
			if(triggerChildren[_i] != null)
				triggerChildren[_i].gameObject.SendMessage ("MSG_StartAction", SendMessageOptions.DontRequireReceiver);
		}
		
		for(_i=0; _i<triggerChildren_monster.Count; _i++){
			if(triggerChildren_monster[_i] != null)
				triggerChildren_monster[_i].gameObject.SendMessage ("MSG_StartAction", SendMessageOptions.DontRequireReceiver);
		}

		// Physics is enabled only when both a rigidbody and a gravity core are assigned: gravity
		// scale 1 and non-kinematic.
		if(rb != null && core != null){
			rb.gravityScale = 1;
			rb.isKinematic = false;
		}

		if(soundOnStart != AudioManager.SOUND.NONE){
			// A positive delay defers the sound through a coroutine, and 0 or less plays it at
			// once; NONE plays nothing.
			if(soundOnStartDelaySec > 0){
				StartCoroutine(PlayStartSound());
			}else{
				AudioManager.PlaySound(soundOnStart);
			}
		}


		if(effectParticle != null){
			if(effectOnStartDelaySec > 0){
				StartCoroutine(PlayEffect());
			}else{
				// Stopping first makes the effect restart from its beginning if it is already
				// playing.
				effectParticle.Stop ();
				effectParticle.Play ();
			}
		}

	}

	private IEnumerator PlayStartSound()
	{
		yield return new WaitForSeconds(soundOnStartDelaySec);
		AudioManager.PlaySound(soundOnStart);
	}

	private IEnumerator PlayEffect()
	{
		yield return new WaitForSeconds(effectOnStartDelaySec);
		effectParticle.Stop();
		effectParticle.Play ();
	}

	private void OnEnterFieldCollider(FieldCollider.TYPE hitType_p){
		switch (hitType_p) {
		case FieldCollider.TYPE.START:
			SendMessage ("MSG_StartAction", SendMessageOptions.DontRequireReceiver);
			break;
		case FieldCollider.TYPE.HIT:
			// HIT damages the player only while IsDamagable reports true, and tags the damage as
			// CUSTOM.
			if(Player.instance.IsDamagable()){
				Player.instance.Damage("CUSTOM");
			}
			break;
		}		
	}

	private void OnExitFieldCollider(FieldCollider.TYPE hitType_p)
	{
		
		switch (hitType_p) {
		case FieldCollider.TYPE.START:
			// Leaving the START area sends MSG_PauseAction to this GameObject; leaving HIT does
			// nothing.
			SendMessage ("MSG_PauseAction", SendMessageOptions.DontRequireReceiver);
			break;
		case FieldCollider.TYPE.HIT:
			break;
		}
	}

}
