/*
 * Plays a short effect panel for a pet operation and then hands off to a result panel. Init stores
 * an effect-type string and picks the title sprite. DoBeforeShow plays the particle system that
 * matches that type and starts a coroutine that calls HidePanel after two seconds. DoAfterHide
 * then opens SubPanelSummonComplete for summons or SubPanelSummonFusionComplete for enforce and
 * combine. Because effectType is read by both overrides, Init must run before ShowPanel.
 */
using UnityEngine;
using System.Collections;

public class SubPanelSummonEffect : SubPanelBasic {
	public static SubPanelSummonEffect instance = null;
	private static Object resourceData = null;

	public UISprite sprTitleSummon;
	public UISprite sprTitleTraining;
	public UISprite sprTitleFusion;

	/// <summary>
	/// Loads the prefab once into the static resourceData and instantiates a single shared
	/// instance. Later calls return that same object; Unity's overloaded null check makes a
	/// destroyed instance get recreated.
	/// </summary>
	public static SubPanelSummonEffect GetInstace()
	{
		if (instance == null){
			if(resourceData==null){
				resourceData = Resources.Load("panels/SubPanel_SummonEffect",typeof(SubPanelSummonEffect));
			}			
			
			instance = Instantiate(resourceData) as SubPanelSummonEffect;
		}
		return instance;
	}
	private string effectType;
	
	/// <summary>
	/// Does nothing when no instance exists yet, so calling it never forces the panel to load.
	/// </summary>
	public static void Hide(){
		if(instance==null){	return; }
		instance.HidePanel ();
	}
	
	
	/// <summary>
	/// Every title is cleared first so a reused instance never keeps a previous title. Both summon
	/// variants share one title, and an unknown type leaves all three hidden.
	/// </summary>
	public void Init(string _effectType){
		sprTitleSummon.gameObject.SetActive (false);
		sprTitleTraining.gameObject.SetActive (false);
		sprTitleFusion.gameObject.SetActive (false);

		effectType = _effectType;
		if(effectType == "PET_SUMMON_NORMAL" || effectType == "PET_SUMMON_HIGHER"){
			sprTitleSummon.gameObject.SetActive(true);
		}else if(effectType == "PET_ENFORCE"){
			sprTitleTraining.gameObject.SetActive(true);
		}else if(effectType == "PET_COMBINE"){
			sprTitleFusion.gameObject.SetActive(true);
		}
	}
	
	
	public ParticleSystem particleEffectSummonNormal;
	public ParticleSystem particleEffectSummonHigh;
	public ParticleSystem particleEffectStrengthen;
	public ParticleSystem particleEffectFusion;
	/// <summary>
	/// All four systems are deactivated first so only the one for the current type plays. For an
	/// unknown type, the sound still plays and the panel still hides after two seconds, but no
	/// particles show.
	/// </summary>
	public override void DoBeforeShow()
	{
		particleEffectSummonNormal.gameObject.SetActive(false);
		particleEffectSummonHigh.gameObject.SetActive(false);
		particleEffectStrengthen.gameObject.SetActive(false);
		particleEffectFusion.gameObject.SetActive(false);
		
		UIAudioManager.PlaySound (UIAudioManager.SOUND.STRENTHEN);

		if(effectType == "PET_SUMMON_NORMAL"){
			particleEffectSummonNormal.gameObject.SetActive(true);
			particleEffectSummonNormal.gameObject.layer = currentLayer;//해당 팝업 레이어
			particleEffectSummonNormal.Stop (); //	파티클을 리셋시켜줌
			particleEffectSummonNormal.Play();
		}else if(effectType == "PET_SUMMON_HIGHER"){
			particleEffectSummonHigh.gameObject.SetActive(true);
			particleEffectSummonHigh.gameObject.layer = currentLayer;//해당 팝업 레이어
			particleEffectSummonHigh.Stop (); //	파티클을 리셋시켜줌
			particleEffectSummonHigh.Play();
		}else if(effectType == "PET_ENFORCE"){
			particleEffectStrengthen.gameObject.SetActive(true);
			particleEffectStrengthen.gameObject.layer = currentLayer;//해당 팝업 레이어
			particleEffectStrengthen.Stop (); //	파티클을 리셋시켜줌
			particleEffectStrengthen.Play();
		}else if(effectType == "PET_COMBINE"){
			particleEffectFusion.gameObject.SetActive(true);
			particleEffectFusion.gameObject.layer = currentLayer;//해당 팝업 레이어
			particleEffectFusion.Stop (); //	파티클을 리셋시켜줌
			particleEffectFusion.Play();
		}
		// The panel closes on its own; nothing else in this class hides it except the static Hide.
		StartCoroutine(startEffectAndHide());
	}
	
	
	public override void DoAfterHide()
	{
		if(effectType == "PET_SUMMON_NORMAL" || effectType == "PET_SUMMON_HIGHER"){
			Debug.Log ("summon effect finished. ");

			// The follow-up panel receives the value stored under "PET_SLOT". If that key is
			// absent, no result panel opens.
			if(Util.ContainsKey(GAME_DATA.C_EffectDatas, "PET_SLOT")){
				SubPanelSummonComplete.GetInstace().Init(GAME_DATA.C_EffectDatas["PET_SLOT"]);
				SubPanelSummonComplete.GetInstace().ShowPanel();
			}
		}else if(effectType == "PET_ENFORCE"){
			if(Util.ContainsKey(GAME_DATA.C_EffectDatas, "PET_SLOT")){
				SubPanelSummonFusionComplete.GetInstace().Init(GAME_DATA.C_EffectDatas["PET_SLOT"], "STRENGTHEN");
				SubPanelSummonFusionComplete.GetInstace().ShowPanel();
			}
		}else if(effectType == "PET_COMBINE"){
			if(Util.ContainsKey(GAME_DATA.C_EffectDatas, "PET_SLOT")){
				SubPanelSummonFusionComplete.GetInstace().Init(GAME_DATA.C_EffectDatas["PET_SLOT"], "FUSION");
				SubPanelSummonFusionComplete.GetInstace().ShowPanel();
			}
		}
	}
	
	/// <summary>
	/// WaitForSeconds uses scaled time, so a change to Time.timeScale stretches or shortens this
	/// two-second delay.
	/// </summary>
	private IEnumerator startEffectAndHide(){
		yield return new WaitForSeconds(2f);
		HidePanel();
	}
}
