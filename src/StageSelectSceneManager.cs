using UnityEngine;
using System.Collections;

/// <summary>
/// Stage-select scene: builds the map of the current area, hides the loading screen and, on return
/// from a stage, opens the result panel.
/// </summary>
public class StageSelectSceneManager : MonoBehaviour
{
	public static StageSelectSceneManager instance;

	public FixedUIManager		fixedUIManager;
	public SubPanelsManager		subPanelManager;
	public StageSlotManager		stageSlotManager;

	public UISprite		sprBg;
	public Transform	mapRoot;
	public Transform	charMarker;

	public string PanelStageClearOption = "CLOSE";
	public bool bRefreshingSceneDoing;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		GAME_DATA.nCurrentAreaInWorldMap = AreaOf(GAME_DATA.focusedStage);
		InitMapAndBgAndStages();
		fixedUIManager.Refresh();
		UILoadingProgressGameStart.SetActive(false);

		if(GAME_DATA.bLoadStageSelectSceneFromStageManager)
		{
			GAME_DATA.bLoadStageSelectSceneFromStageManager = false;
			StartCoroutine(ShowResultPanel());
		}
		else StandaloneManager.instance.ShowDralatroAdv();
	}

	/// <summary>
	/// Waits a frame so SubPanelsManager.Start has hidden its panels before the result shows.
	/// </summary>
	IEnumerator ShowResultPanel()
	{
		yield return null;

		PlayerInfo.lastPlayGrade = int.Parse(GAME_DATA.stageResult["RATING"]);
		if(GAME_DATA.lastStageType == "BONUS")
		{
			SubPanelBonusSuccess.GetInstace().Init();
			SubPanelBonusSuccess.GetInstace().ShowPanel();
		}
		else if(PlayerInfo.lastPlayGrade > 0)
		{
			SubPanelStageSuccess.GetInstace().Init(GAME_DATA.lastStage, GAME_DATA.lastStageType);
			SubPanelStageSuccess.GetInstace().ShowPanel();
		}
		else
		{
			SubPanelStageFail.GetInstace().Init(GAME_DATA.lastStageType);
			SubPanelStageFail.GetInstace().ShowPanel();
		}
	}

	public int GetLastStageNumInThisArea()
	{
		return (GAME_DATA.nCurrentAreaInWorldMap + 1) * GAME_DATA.MAX_SLOT_PER_WORLD;
	}

	/// <summary>
	/// After an area gate opens: the head stage, unless still locked, gets the focus and its area is shown.
	/// </summary>
	public void InitWorldArea()
	{
		if(!GAME_DATA.GetHeadStageLocked()) GAME_DATA.focusedStage = GAME_DATA.headStage;
		GAME_DATA.nCurrentAreaInWorldMap = AreaOf(GAME_DATA.focusedStage);
	}

	// The area holding that stage.
	static int AreaOf(int stage_p)
	{
		return System.Math.Min((stage_p - 1) / GAME_DATA.MAX_SLOT_PER_WORLD, GAME_DATA.MAX_WORLD - 1);
	}

	public void InitMapAndBgAndStages()
	{
		sprBg.spriteName = "bg_area" + (GAME_DATA.nCurrentAreaInWorldMap + 1);
		stageSlotManager.InitNormalStageSlots();
		stageSlotManager.NormalStagesInit();
		stageSlotManager.InitAreaRoads();
		refreshCharacterLocation();
		InitScrollPos();
	}

	public void refreshCharacterLocation()
	{
		charMarker.position = stageSlotManager.getStageSlot(GAME_DATA.focusedStage).transform.position;
	}

	/// <summary>
	/// Scrolls the map so the focused slot is at the centre.
	/// </summary>
	public void InitScrollPos()
	{
		mapRoot.localPosition = new Vector3(-stageSlotManager.getStageSlot(GAME_DATA.focusedStage).transform.localPosition.x, 0f, 0f);
	}

	/// <summary>
	/// A second boast is possible when some friend's head stage is the stage just played.
	/// </summary>
	public bool IsEnableResultBoast2()
	{
		if(GAME_DATA.appFriendDic != null)
		{
			foreach(GameUser kFriendUser in GAME_DATA.appFriendDic.Values)
			{
				if(kFriendUser.headStg == GAME_DATA.lastStage) return true;
			}
		}
		return false;
	}
}
