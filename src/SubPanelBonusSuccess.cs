/*
 * Reward popup. Init fills the free shoe, gold and ruby amounts from GAME_DATA.stageResult and the
 * last star count, and hooks both close buttons. On show, the player's current character is
 * spawned looping "win1", and the selected pet is shown through its cell of the pet render grid.
 * On hide the character is destroyed, so the next show builds it again.
 */
using UnityEngine;

public class SubPanelBonusSuccess : SubPanelBasic {

	public CharacterAnimation charAni;
	
	public UILabel labelGold;
	public UILabel labelRuby;
	public UILabel labelShoes;
	public UILabel labelStar;
	
	public GameObject btnClose1;
	public GameObject btnClose2;

	public UITexture petTexture;

	
	private static Object resourceData;

	
	
    public static SubPanelBonusSuccess instance = null;
    public static SubPanelBonusSuccess GetInstace()
    {
		if(instance == null) {
  			if(resourceData==null){
        		resourceData = Resources.Load("panels/SubPanelBonusSuccess", typeof(SubPanelBonusSuccess));
			}
			
          	instance = Instantiate(resourceData) as SubPanelBonusSuccess;
        }
        return instance;
    }

	
	/// <summary>
	/// Does nothing if the panel was never created.
	/// </summary>
	static public void Hide() {
		if(instance == null) return;
		instance.HidePanel();
	}

    public void Init()
    {

		string _sGold, _sRuby, _sShoes ;
		// TryGetValue sets the string to null when a key is missing, so that label then gets null
		// text.
		GAME_DATA.stageResult.TryGetValue("ADD_FREESHOE", out _sShoes);
		GAME_DATA.stageResult.TryGetValue("ADD_FREEGOLD", out _sGold);
		GAME_DATA.stageResult.TryGetValue("ADD_FREERUBY", out _sRuby);

		labelShoes.text = _sShoes;
		labelRuby.text = _sRuby;
		labelGold.text = _sGold;

		labelStar.text = PlayerInfo.lastStageGotStarNum.ToString();
		UIEventListener.Get( btnClose1.gameObject ).onClick = OnClose;
		UIEventListener.Get( btnClose2.gameObject ).onClick = OnClose;
	}

	public override void DoBeforeShow() {

		// The character is built only when none exists, so showing twice without a hide does not
		// stack copies.
		if(charAni == null) {
			string MY_COSTUME =GAME_DATA.GetCostume(GAME_DATA.gameOptions["USING_CHAR"]);
			charAni = ResourceManager.GetCharacterAnimation(GAME_DATA.gameOptions["USING_CHAR"] , MY_COSTUME, false );
			charAni.SetAnimation(0,"win1",true);
			charAni.SetTimeScale(1);
			charAni.gameObject.transform.parent = gameObject.transform;
			charAni.gameObject.transform.localPosition = new Vector3(-90,-63,0);
			charAni.gameObject.transform.localScale = Vector3.one * 70;
			charAni.skelAni.renderer.sortingOrder = 1;
			charAni.skelAni.renderer.material.renderQueue = 3000;
			charAni.skelAni.gameObject.layer = currentLayer;

			petTexture.gameObject.SetActive(false);
			if(GAME_DATA.myPetManager.GetSelectedPet() != null) {
				petTexture.gameObject.SetActive(true);
				// GetPetTextureRect loads the pet into the render grid if it is not there yet.
				petTexture.uvRect = PetRenderManager.instance.GetPetTextureRect(GAME_DATA.myPetManager.GetSelectedPet().pid.ID);
			}
		}
	}
	
	public override void DoAfterHide() {
		if(charAni != null) {
			// GetComponentInChildren also checks charAni's own object, so this finds the spawned
			// character.
			Destroy(charAni.transform.GetComponentInChildren<CharacterAnimation>().gameObject);
			charAni = null;
		}

	}
	
	void OnClose(GameObject go) {
		HidePanel();		
	}
}
