/*
 * Shows the details of one pet and decides which action buttons appear. Init stores the pet, and
 * DoBeforeShow wires the buttons, fills the preview, level, skill and experience gauge, and
 * enables a subset of the buttons. Strengthen and Fusion hide this panel and open their own panel
 * with the same pet. Close, OK, Select and Cancel only hide it. Unlike the other panels, the
 * instance field is private, so access goes through GetInstace or Hide.
 */
using UnityEngine;

public class SubPanelSummonSelect : SubPanelBasic {
	private static SubPanelSummonSelect instance = null;
	private static Object resourceData = null;
	public GameObject btnClose;
	public GameObject btnSelect;
	public GameObject btnSelectCancel;
	public GameObject btnFusion;
	public GameObject btnStrengthen;
	public GameObject btnStrengthenComplete;
	public GameObject btnOk;
	public GameObject[] sprGrade;
	public UILabel petLevel;
	public UILabel labelSkill;
	public UISprite expGauge;
	private MyPetInfoData myPid;	
	public SummonListItem summonListItem;


	public static SubPanelSummonSelect GetInstace()
	{
		if (instance == null){
			if(resourceData==null){
				resourceData = Resources.Load("panels/SubPanel_SummonSelect",typeof(SubPanelSummonSelect));
			}			
			
			instance = Instantiate(resourceData) as SubPanelSummonSelect;
		}
		return instance;
	}
	
	public static void Hide(){
		if(instance==null){	return; }
		instance.HidePanel ();
	}
	
	
	public void Init(MyPetInfoData _pid ){
		myPid = _pid;
		Debug.Log (" SubPanelSummonSelect.init, pet unique id:"+myPid.uniqueID+",id:"+myPid.pid.ID);
		
	}
	void Update () {
	}
	
	public override void DoBeforeShow()
	{
		UIEventListener.Get (btnClose.gameObject).onClick = OnClose;
		UIEventListener.Get (btnOk.gameObject).onClick = OnClose;
		UIEventListener.Get (btnSelect.gameObject).onClick = OnSelect;
		UIEventListener.Get (btnSelectCancel.gameObject).onClick = OnCancel;
		UIEventListener.Get (btnStrengthen.gameObject).onClick = OnStrengthen;
		UIEventListener.Get (btnFusion.gameObject).onClick = OnFusion;
		//initialize
		sprGrade[0].SetActive(false);
		sprGrade[1].SetActive(false);
		sprGrade[2].SetActive(false);
		sprGrade[3].SetActive(false);
		if(myPid.pid.GRADE=="G1"){
			sprGrade[0].SetActive(true);
		}else if(myPid.pid.GRADE=="G2"){
			sprGrade[1].SetActive(true);
		}else if(myPid.pid.GRADE=="G3"){
			sprGrade[2].SetActive(true);
		}else if(myPid.pid.GRADE=="G4"){
			sprGrade[3].SetActive(true);
		}

		summonListItem.setData (myPid);
		// The preview item's collider is disabled so it cannot be tapped here. Its own level
		// sprite is hidden because petLevel shows the level instead.
		summonListItem.colliderObj.GetComponent<BoxCollider>().enabled = false;
		summonListItem.SetSelected(false);
		summonListItem.sprLevel.SetActive (false);
		petLevel.text =  myPid.GetLevelText();
		labelSkill.text = myPid.GetSkillData().GetInfoText(myPid.pid.GRADE,myPid.GetLevel());
		
		// All six action buttons start hidden, and only the branches below turn some back on.
		btnFusion.SetActive (false);
		btnStrengthen.SetActive (false);
		btnStrengthenComplete.SetActive (false);
		btnSelect.SetActive (false);
		btnSelectCancel.SetActive (false);
		btnOk.SetActive (false);
		// A pet with an empty uniqueID gets only the OK button, with no action or select buttons.
		if(string.IsNullOrEmpty(myPid.uniqueID)){
			btnOk.SetActive (true);
		}else{

			// For example, a level 5 G4 pet gets Strengthen, a level 5 G2 pet gets Fusion, and a
			// level 3 pet of any grade gets Strengthen.
			if(myPid.GetLevel()==5 && myPid.pid.GRADE=="G4"){
				btnStrengthen.SetActive(true);
			}else if(myPid.GetLevel()==5){
				btnFusion.SetActive(true);
			}else{
				btnStrengthen.SetActive(true);
			}
			
			// Cancel shows when this pet is already the one in GAME_DATA.selectedPetSlotID;
			// otherwise Select shows.
			if(GAME_DATA.selectedPetSlotID == myPid.uniqueID){
				btnSelectCancel.SetActive (true);
			}else{
				btnSelect.SetActive (true);
			}
		}

		expGauge.transform.localScale = Vector3.zero ;
		if (!string.IsNullOrEmpty (myPid.uniqueID)) {
			expGauge.transform.localScale = new Vector3 (myPid.GetExpRate (), 1, 1);
		}
	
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

	private void OnCancel(GameObject go){
		HidePanel ();
	}

	/// <summary>
	/// This panel hides first, then the strengthen panel is initialised with the same pet before it
	/// is shown.
	/// </summary>
	private void OnStrengthen(GameObject go){
		
		HidePanel ();
		SubPanelSummonStrengthen.GetInstace().Init(myPid);
		SubPanelSummonStrengthen.GetInstace().ShowPanel();
	}

	/// <summary>
	/// Fusion follows the same order as strengthen: hide, then Init with this pet, then ShowPanel.
	/// </summary>
	private void OnFusion(GameObject go){
		HidePanel ();
		SubPanelSummonFusion.GetInstace().Init(myPid);
		SubPanelSummonFusion.GetInstace().ShowPanel();
	}

	
}
