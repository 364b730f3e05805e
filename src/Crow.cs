/*
 * Runs a flying crow that dies on its first trigger contact. Start loops its fly animation at 2.5×
 * speed, and any 2D trigger entry calls Die once. Die swaps the live body for a damaged one and
 * throws the body, treasure and optional map clear with physics. A coroutine then switches the
 * falling body to its die loop one second later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;

public class Crow : HurdleBase
{

	/// <summary>
	/// Set only by a crow that has a map body, so it refers to the last such crow whose Start ran.
	/// </summary>
	public static Crow instance;
	
	public SkeletonAnimation skelAni;
	public SkeletonAnimation skelAni2;
	public GameObject aniBody;
	public GameObject aniBody2;

	public GameObject treasureBody;
	public GameObject mapBody;
	public Rigidbody2D bodyRB;
	public Rigidbody2D treasureRB;
	public Rigidbody2D mapRB;
	
	/// <summary>
	/// Launch velocities, all to the right and upward; assigning them to Rigidbody2D.velocity drops
	/// the z part.
	/// </summary>
	private Vector3 _endSpeedVecBody = new Vector3(25, 12, 0);
	private Vector3 _endSpeedVecTreasure = new Vector3(20, 16, 0);
	private Vector3 _endSpeedVecMap = new Vector3(23, 18, 0);

	public ParticleSystem particle;

	bool _isDie;

	void Start()
	{
		if(mapBody != null){
			instance = this;
		}
		
		skelAni.state.SetAnimation (0, "fly", true);
		skelAni.timeScale = 2.5f;

	}

	void StartDie()
	{
		// _isDie makes any later trigger contact do nothing, so the death sequence and its sounds
		// run once.
		if (!_isDie) {
			Die ();
		}
	}

	private IEnumerator DieMotionProcess()
	{
		// The damage loop set in Die plays for one second before the die loop replaces it.
		yield return new WaitForSeconds (1f);
		
		skelAni2.state.SetAnimation (0, "die", true);

		AudioManager.PlaySound (AudioManager.SOUND.DIE);
	}

	/// <summary>
	/// Reparents the body, treasure and map (a crow may have none) under the player's parent so they
	/// stay in the scene on their own. Each is launched with gravity 1 and its own velocity, and the
	/// map spins.
	/// </summary>
	private void Die(){
		
		_isDie = true;

		// The live animated body is hidden and the second skeleton takes its place, so the death
		// animations play on aniBody2.
		aniBody.SetActive(false);
		aniBody2.SetActive(true);
		aniBody2.transform.parent = Player.instance.gameObject.transform.parent;
		skelAni2.state.SetAnimation (0, "damage", true);

		treasureBody.SetActive(true);
		treasureBody.transform.parent = Player.instance.gameObject.transform.parent;
		if(mapBody != null){
			mapBody.SetActive(true);
			mapBody.transform.parent = Player.instance.gameObject.transform.parent;
		}

		bodyRB.gravityScale = 1;
		bodyRB.velocity = _endSpeedVecBody;

		treasureRB.gravityScale = 1;
		treasureRB.velocity = _endSpeedVecTreasure;

		if(mapRB != null){
			mapRB.gravityScale = 1;
			mapRB.velocity = _endSpeedVecMap;
			mapRB.AddTorque (500);
		}

		particle.Play ();

		AudioManager.PlaySound (AudioManager.SOUND.CROWCATCH);
		AudioManager.PlaySound (AudioManager.SOUND.MONSTER_KILL);
		StartCoroutine (DieMotionProcess ());
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		StartDie();
	}
}
