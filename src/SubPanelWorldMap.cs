using UnityEngine;

/// <summary>
/// Area choice: one button per area ("btnArea1".."btnArea5"), shown once the area's first stage
/// is reached. A tap shows that area's map.
/// </summary>
public class SubPanelWorldMap : SubPanelBasic
{
	public GameObject btnClose;

	static Object resourceData;
	static SubPanelWorldMap instance = null;

	public static SubPanelWorldMap GetInstace()
	{
		if(instance == null)
		{
			if(resourceData == null) resourceData = Resources.Load("panels/SubPanelWorldMap", typeof(SubPanelWorldMap));
			instance = Instantiate(resourceData) as SubPanelWorldMap;
		}
		return instance;
	}

	public void Init()
	{
		for(int i = 0; i < GAME_DATA.MAX_WORLD; i++)
		{
			GameObject area = transform.FindChild("btnArea" + (i + 1)).gameObject;
			area.SetActive(i * GAME_DATA.MAX_SLOT_PER_WORLD < GAME_DATA.headStage);
			UIEventListener.Get(area).onClick = OnArea;
		}
		UIEventListener.Get(btnClose).onClick = OnClose;
	}

	public override void DoBeforeShow()
	{
	}

	public override void DoAfterHide()
	{
	}

	void OnArea(GameObject go)
	{
		HidePanel();
		GAME_DATA.nCurrentAreaInWorldMap = int.Parse(go.name.Substring(7)) - 1;
		StageSelectSceneManager.instance.InitMapAndBgAndStages();
	}

	void OnClose(GameObject go)
	{
		HidePanel();
	}
}
