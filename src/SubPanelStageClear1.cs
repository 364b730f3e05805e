/*
 * Shows a popup for a stage's new record, using one instance loaded from Resources on the first
 * GetInstace. Boast hides this panel and opens SubPanelBoast with this panel's boastType, so
 * callers set boastType before the tap. Close only hides.
 */
using UnityEngine;

// New stage record popup: boast goes to SubPanelBoast, which shows its own "no friend" notice when nobody is listed.
public class SubPanelStageClear1 : SubPanelBasic
{
	public GameObject	btnBoast;
	public GameObject	btnClose;
	public UILabel		labelStageNum;
	public string		boastType;

	static Object resourceData;
	static SubPanelStageClear1 instance = null;

	public static SubPanelStageClear1 GetInstace()
	{
		if(instance == null)
		{
			if(resourceData == null) resourceData = Resources.Load("panels/SubPanelStageClear1", typeof(SubPanelStageClear1));
			instance = Instantiate(resourceData) as SubPanelStageClear1;
		}
		return instance;
	}

	public static void Hide()
	{
		if(instance == null) return;
		instance.HidePanel();
	}

	public void Init(int _stageNum)
	{
		// D3 pads to three digits: 7 gives "Stage 007", while 1234 stays "Stage 1234".
		labelStageNum.text = string.Format("Stage {0:D3}", _stageNum);
	}

	public override void DoBeforeShow()
	{
		UIEventListener.Get(btnBoast).onClick = OnBoast;
		UIEventListener.Get(btnClose).onClick = OnClose;
	}

	public override void DoAfterHide()
	{
	}

	void OnBoast(GameObject go)
	{
		HidePanel();
		SubPanelBoast.GetInstace().Init();
		SubPanelBoast.GetInstace().boastType = boastType;
		SubPanelBoast.GetInstace().ShowPanel();
	}

	void OnClose(GameObject go)
	{
		HidePanel();
	}
}
