/*
 * Shows the result of a strengthen or fusion for one pet. Init looks the pet up by unique ID and
 * picks the matching title. DoBeforeShow wires the buttons and fills in the grade icon, stand
 * background, name colour, success sound, level, skill text, experience gauge and pet image from
 * that pet. Because DoBeforeShow reads myPid, Init must run before ShowPanel. The close and select
 * buttons both only hide the panel.
 */
using UnityEngine;

public class SubPanelSummonFusionComplete : SubPanelBasic {
	public static SubPanelSummonFusionComplete instance = null;
	private static Object resourceData = null;
	public GameObject btnClose;
	public GameObject btnClose2;
	public GameObject btnSelect;
	public GameObject[] sprGrade;
	public UILabel petName;
	public UILabel petLevel;
	public UILabel labelSkill;
	public UISprite expGauge;
	public UISprite sprStand;

	public UISprite sprTitle1;//Strengthen
	public UISprite sprTitle2;//Fusion
	
	private MyPetInfoData myPid;

	public UITexture petAnimTexture;

	public static SubPanelSummonFusionComplete GetInstace()
	{
		if (instance == null){
			if(resourceData==null){
					resourceData = Resources.Load("panels/SubPanel_SummonFusion_Complete",typeof(SubPanelSummonFusionComplete));
			}			
			
			instance = Instantiate(resourceData) as SubPanelSummonFusionComplete;
		}
		return instance;
	}
	
	public static void Hide(){
		if(instance==null){	return; }
		instance.HidePanel ();
	}
	

	/// <summary>
	/// "FUSION" shows sprTitle2 and "STRENGTHEN" shows sprTitle1. Any other name leaves both titles
	/// hidden.
	/// </summary>
	public void Init(string _uniqueID,string panelName){
		Debug.Log ("fusionComplete, uniqueID:" + _uniqueID + ",panelName:" + panelName);
		myPid = GAME_DATA.myPetManager.GetPetData (_uniqueID);
		//initialize
		sprTitle1.gameObject.SetActive(false);
		sprTitle2.gameObject.SetActive(false);

		if (panelName == "FUSION") {
				sprTitle2.gameObject.SetActive(true);
		} else if (panelName == "STRENGTHEN") {
				sprTitle1.gameObject.SetActive(true);
		}

	}


	/// <summary>
	/// The handlers are assigned with = rather than +=, so showing the panel again replaces them
	/// instead of stacking duplicates.
	/// </summary>
	public override void DoBeforeShow()
	{
		UIEventListener.Get (btnClose.gameObject).onClick = OnClose;
		UIEventListener.Get (btnClose2.gameObject).onClick = OnClose;
		UIEventListener.Get (btnSelect.gameObject).onClick = OnSelect;

		// Grades G1 to G4 map to indices 0 to 3. For any other grade, all icons stay hidden, no
		// sound plays, and the stand sprite and name colour keep whatever the previous show set.
		sprGrade[0].SetActive(false);
		sprGrade[1].SetActive(false);
		sprGrade[2].SetActive(false);
		sprGrade[3].SetActive(false);
		if(myPid.pid.GRADE=="G1"){
			sprGrade[0].SetActive(true);
			sprStand.spriteName = "bg_summon01";

			petName.color = new Color(1,0.93f,0.7f);

			UIAudioManager.PlaySound(UIAudioManager.SOUND.STRENTHEN_SUCCESS_1);
		}else if(myPid.pid.GRADE=="G2"){
			sprGrade[1].SetActive(true);
			sprStand.spriteName = "bg_summon02";
			petName.color = new Color(0.19f,0.34f,0.007f);
			UIAudioManager.PlaySound(UIAudioManager.SOUND.STRENTHEN_SUCCESS_1);
		}else if(myPid.pid.GRADE=="G3"){
			sprGrade[2].SetActive(true);
			sprStand.spriteName = "bg_summon03";
			petName.color = new Color(0.02f,0.25f,0.3f);
			// G1 and G2 share the first success sound, while G3 and G4 each have their own.
			UIAudioManager.PlaySound(UIAudioManager.SOUND.STRENTHEN_SUCCESS_2);
		}else if(myPid.pid.GRADE=="G4"){
			sprGrade[3].SetActive(true);
			sprStand.spriteName = "bg_summon04";
			petName.color = new Color(0.6f,0f,0f);
			UIAudioManager.PlaySound(UIAudioManager.SOUND.STRENTHEN_SUCCESS_3);
		}


		petName.text = myPid.pid.NAME;
		petLevel.text =  myPid.GetLevelText();

		labelSkill.text = myPid.GetSkillData().GetInfoText(myPid.pid.GRADE,myPid.GetLevel());

		// The gauge is first zeroed. Only a pet with a non-empty uniqueID then gets its x scale
		// set to GetExpRate, so a rate of 0.5 draws the gauge at half width.
		expGauge.transform.localScale = Vector3.zero ;
		if (!string.IsNullOrEmpty (myPid.uniqueID)) {
			expGauge.transform.localScale = new Vector3 (myPid.GetExpRate (), 1, 1);
		}

		// The pet picture is chosen by pointing the texture's uvRect at the rectangle
		// PetRenderManager returns for this pet ID.
		petAnimTexture.uvRect = PetRenderManager.instance.GetPetTextureRect(myPid.pid.ID);

	}
	
	
	public override void DoAfterHide()
	{
	}

	private void OnClose(GameObject go){
		HidePanel ();
	}

	private void OnSelect(GameObject go){
		HidePanel ();
	}
	
}
