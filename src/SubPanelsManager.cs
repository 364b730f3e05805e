/*
 * Central switch for the stage-select sub panels. hideAllPanels calls the static Hide of each
 * panel class and moves the ready panel off screen; both ShowPanel and Init2Panel start with it.
 * ShowReadyPanel sends a stage tap either to the locked-stage popup or to the ready panel.
 */
using UnityEngine;

public class SubPanelsManager : MonoBehaviour
{
	public StageReadySubMenu	panelStageReady;

	public static SubPanelsManager instance;

	public enum SUB_PANELS{
		PANEL_STAGE_READY = 1,
		PANEL_SHOP,		//event tip 아직모름 일단자리만
	};

	void Start() {
		instance = this;
		hideAllPanels();
	}
	
	public void hideAllPanels()
	{
		SubPanelOption.Hide();
		SubPanelStageSuccess.Hide ();
		SubPanelEvent.Hide ();
		SubPanelCostumeChange.Hide ();
		
		SubPanelLockedStage.Hide ();
		SubPanelCharacterChange.Hide ();
		SubPanelBoast.Hide ();
		SubPanelStageClear1.Hide();
		SubPanelStageClear2.Hide();
		
		SubPanelBonusSuccess.Hide ();
		SubPanelBonusReady.Hide ();
		SubPanelStageFail.Hide();
		SubPanelStarChallenge.Hide();
		
		if( panelStageReady != null ) {
			panelStageReady.hidePanel();
			// The ready panel is also moved to x = -2000, keeping it out of view.
			panelStageReady.transform.localPosition = new Vector3( -2000f, 0, 0 );
		}
	}

	public void OpenCostumePanel()
	{
		SubPanelCostumeChange.GetInstace().Init ();
		SubPanelCostumeChange.GetInstace().ShowPanel ();
	}

	
	public void OpenPetShop()
	{
		Debug.Log("open pet shop");
	}

	public void ShowPanel( int n )
	{
		hideAllPanels();
		//야매
		if( n == (int)SUB_PANELS.PANEL_STAGE_READY )
		{
			Debug.LogError(" ready panel show error, use subPanelManager.panelStageReady.showPanel ()");
		}
	}

	public void Init2Panel( int n )
	{
		hideAllPanels();
		//야매
		if( n == (int)SUB_PANELS.PANEL_STAGE_READY )
		{
			Debug.LogError(" ready panel show error, use subPanelManager.panelStageReady.showPanel ()");
		}
	}

	public void ShowReadyPanel(int nStage)
	{
		// Only the current head stage can be gated; when its lock flag is set, the locked-stage
		// popup opens in place of the ready panel.
		if( nStage == GAME_DATA.headStage && GAME_DATA.GetHeadStageLocked() == true ) {
			SubPanelLockedStage.GetInstace().Init ();
			SubPanelLockedStage.GetInstace().ShowPanel (nStage);
		}
		else {
			StageSelectSceneManager.instance.subPanelManager.panelStageReady.ShowReadyPanel(nStage, false);
		}
	}
	
}
