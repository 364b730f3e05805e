using UnityEngine;

/// <summary>
/// Asks friends for keys to the locked gate. Without a server there is no friend to ask, so it
/// only closes.
/// </summary>
public class SubPanelRequestKey : SubPanelBasic
{
	public GameObject btnClose;

	static Object resourceData;
	static SubPanelRequestKey instance = null;

	public static SubPanelRequestKey GetInstace()
	{
		if(instance == null)
		{
			if(resourceData == null) resourceData = Resources.Load("panels/SubPanelRequestKey", typeof(SubPanelRequestKey));
			instance = Instantiate(resourceData) as SubPanelRequestKey;
		}
		return instance;
	}

	public void Init()
	{
		UIEventListener.Get(btnClose).onClick = OnClose;
	}

	public override void DoBeforeShow()
	{
	}

	public override void DoAfterHide()
	{
	}

	void OnClose(GameObject go)
	{
		HidePanel();
	}
}
