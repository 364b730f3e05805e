/*
 * Runs the ready panel shown before a bonus stage. GetInstace builds one shared panel and Hide
 * closes it if it exists. Init reads GAME_DATA.stageInfo: REWARD fills the gold and ruby labels,
 * and LOCKED switches between the enabled and disabled start buttons. When the stage is unlocked,
 * Init also spawns a running character and the selected pet's picture. ShowPanel(int) stores the
 * stage number that OnStart later writes into the shared stage fields. DoAfterHide destroys the
 * character so the next Init builds a new one.
 */
using UnityEngine;

public class SubPanelBonusReady : SubPanelBasic {
	public GameObject btnStart;
	public GameObject btnStartDis;
	int nBonusStage;
	public UILabel labelGold;
	public UILabel labelRuby;
	public UILabel labelShoes;
	public GameObject unlockConditionText;
	public GameObject bgReward;
	public UITexture petTexture;
	public CharacterAnimation charAni;
	
	
	
	static Object resourceData;
	static SubPanelBonusReady instance = null;
	/// <summary>
	/// The prefab is loaded into resourceData on first use and cloned once; later calls return that
	/// same clone for as long as instance is not null.
	/// </summary>
	public static SubPanelBonusReady GetInstace() {
		if (instance == null) {
			if (resourceData == null) {
				resourceData = Resources.Load("panels/SubPanelBonusReady", typeof(SubPanelBonusReady));
			}
			instance = Instantiate(resourceData) as SubPanelBonusReady;
		}
		
		return instance;
	}
	
	public static void Hide() {
		if (instance == null)
			return;
		instance.HidePanel();
	}
	
	public void Init() {
		if (Util.ContainsKey(GAME_DATA.stageInfo, "REWARD")) {
			bgReward.SetActive(true);
			// REWARD holds comma-separated KEY:VALUE pairs. For example, "RUBY:5,GOLD:100" sets
			// the ruby label to 5 and the gold label to 100. Other keys are ignored, and a label
			// whose key is missing keeps its old text.
			string[] rewards = GAME_DATA.stageInfo["REWARD"].Split(',');

			foreach (string reward in rewards) {
				if (reward.Split (':') [0] == "RUBY") {
					labelRuby.text = reward.Split (':') [1];
				} else if (reward.Split (':') [0] == "GOLD") {
					labelGold.text = reward.Split (':') [1];
				}
			}
		}
		else {
			bgReward.SetActive(false);
		}

		unlockConditionText.GetComponent<UILabel>().text = TextData.instance.GetText("WORLDMAP");
		
		if (Util.ContainsKey(GAME_DATA.stageInfo, "LOCKED")) {
			string _locked = string.Empty;
			GAME_DATA.stageInfo.TryGetValue("LOCKED", out _locked);
			
			// Only "Y" and "N" are handled; any other value leaves the buttons and the unlock text
			// as they were.
			if (_locked == "Y") {
				btnStart.SetActive(false);
				btnStartDis.SetActive(true);
				unlockConditionText.SetActive(true);
			}
			else if (_locked == "N") {
				btnStart.SetActive(true);
				btnStartDis.SetActive(false);
				unlockConditionText.SetActive(false);
				
				// The character is built only while charAni is null, so repeated Init calls reuse
				// it until DoAfterHide clears the field. The pet texture is refreshed only in this
				// branch.
				if (charAni == null) {
					string sCoId = GAME_DATA.GetCostume (GAME_DATA.gameOptions["USING_CHAR"]);
					charAni = ResourceManager.GetCharacterAnimation (GAME_DATA.gameOptions["USING_CHAR"], sCoId);
					charAni.SetAnimation (0, "run", true);
					charAni.SetTimeScale (2f);
					charAni.gameObject.transform.parent = gameObject.transform;
					charAni.gameObject.transform.localPosition = new Vector3(0, -50, 0);
					charAni.gameObject.transform.localScale = Vector3.one * 70;
					charAni.skelAni.renderer.sortingOrder = 1;
					// A render queue of 3000 is Unity's Transparent queue.
					charAni.skelAni.renderer.material.renderQueue = 3000;
					charAni.skelAni.gameObject.layer = 28;

					//대표펫이 있다면...
					petTexture.gameObject.SetActive(false);
					
					// The pet picture stays hidden unless a pet is selected. In that case uvRect
					// selects that pet's area of the texture supplied by PetRenderManager.
					if (GAME_DATA.myPetManager.GetSelectedPet() != null) {
						petTexture.gameObject.SetActive(true);
						petTexture.uvRect = PetRenderManager.instance.GetPetTextureRect(GAME_DATA.myPetManager.GetSelectedPet().pid.ID);
					}
				}
			}
		}
	}
	
	public override void DoBeforeShow(){
		// Removing the handler before adding it keeps exactly one OnStart subscription, however
		// often the panel is shown.
		UIEventListener.Get(btnStart).onClick -= OnStart;
		UIEventListener.Get(btnStart).onClick += OnStart;
	}

	public override void DoAfterHide() {
		if (charAni != null){
			// Destroys the object of the first CharacterAnimation found on charAni or its
			// children, then nulls the field so Init creates a fresh one.
			Destroy(charAni.transform.GetComponentInChildren<CharacterAnimation>().gameObject);
			charAni = null;
		}
	}

	void Update() {
		// Refreshed every frame, so the shoe count follows GAME_DATA.shoe while the panel is
		// active.
		labelShoes.text = GAME_DATA.shoe.ToString ();
	}
	
	/// <summary>
	/// Shows the loading indicator and records nBonusStage as both the last selected and the last
	/// played stage; it does not start the stage itself.
	/// </summary>
	public void OnStart(GameObject go) {
			UILoadingProgress.SetActive(true);
			
			UISelectStageSlot.lastSelectedStageNum = nBonusStage;
			GAME_DATA.lastStage = nBonusStage;
	}
	
	
	public void ShowPanel(int _nBonusStage) {
		ShowPanel();
		// The stage number is stored after ShowPanel() runs, so anything in the show path that
		// reads nBonusStage still sees the previous value.
		nBonusStage = _nBonusStage;
		gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
	}
}
