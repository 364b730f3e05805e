/*
 * Runs the egg-hatch reveal for one pet. InitPet stores the pet, picks the skeleton animation for
 * its grade, hides the other animations, and hides the pet image and name.
 * StartEggBrokenAndShowPetAni then plays the break animation, a bounce and particles, and reveals
 * the pet after 0.2 seconds. AniSkipping reveals the pet at once. InitPet must run first because
 * both paths index eggBrokenAni by myGrade.
 */
using UnityEngine;
using System.Collections;
using StansAssets.Animation;



public class SummonEgg : MonoBehaviour {
	public SkeletonAnimation[] eggBrokenAni;
	public SummonListItem summon;
	public ParticleSystem particleEffect;


	private int myGrade;

	void Start () {
	
	}


	public void InitPet(MyPetInfoData petData)
	{
		summon.setData(petData);

		// G1 to G4 map to indices 0 to 3. Any other grade leaves myGrade at its previous value,
		// which is 0 on a fresh object.
		if(summon.GetMyPetInfo().pid.GRADE=="G1"){
			myGrade = 0;
		}else if(summon.GetMyPetInfo().pid.GRADE=="G2"){
			myGrade = 1;
		}else if(summon.GetMyPetInfo().pid.GRADE=="G3"){
			myGrade = 2;
		}else if(summon.GetMyPetInfo().pid.GRADE=="G4"){
			myGrade = 3;
		}

		for(int i=0;i<eggBrokenAni.Length;i++){
			if(i==myGrade){	continue;	}
			eggBrokenAni[i].gameObject.SetActive(false);
		}
			
		// Sorting order, render queue 3000 and the layer of SubPanelSummonComplete put the egg in
		// that panel's rendering. GetInstace creates that panel if none exists yet.
		eggBrokenAni[myGrade].renderer.sortingOrder = 1;
		eggBrokenAni[myGrade].renderer.material.renderQueue=3000;
		eggBrokenAni[myGrade].gameObject.layer = SubPanelSummonComplete.GetInstace().currentLayer;
		summon.SetTextureActive(false);
		summon.petName.gameObject.SetActive(false);
	}

	public IEnumerator StartEggBrokenAndShowPetAni(){
		// The "idle" animation plays once on track 0, without looping.
		eggBrokenAni[myGrade].state.SetAnimation(0, "idle", false);
		JumpimgMove ();
		particleEffect.Play ();

		yield return new WaitForSeconds(0.2f);
		summon.SetTextureActive(true);
		summon.petName.gameObject.SetActive(true);
	}

	public void AniSkipping(){
		eggBrokenAni[myGrade].gameObject.SetActive(false);
		particleEffect.gameObject.SetActive(false);
		summon.SetTextureActive(true);
		summon.petName.gameObject.SetActive(true);
	}

	public void JumpimgMove()
	{
		// Punches the pet image 0.1 units along y over 1.5 seconds, playing one time only.
		iTween.PunchPosition(summon.GetTextureGameObject(), iTween.Hash("y", 0.1f,"loopType","none","time",1.5f));


	}
}
