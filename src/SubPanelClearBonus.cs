using UnityEngine;

/// <summary>
/// Star reward boxes. eventOpenValue counts the boxes already opened, one per 50 stars.
/// </summary>
public class SubPanelClearBonus : SubPanelBasic
{
	public int eventOpenValue;

	static Object resourceData;
	static SubPanelClearBonus instance = null;

	public static SubPanelClearBonus GetInstace()
	{
		if(instance == null)
		{
			if(resourceData == null) resourceData = Resources.Load("panels/SubPanelClearBonus", typeof(SubPanelClearBonus));
			instance = Instantiate(resourceData) as SubPanelClearBonus;
		}
		return instance;
	}

	public override void DoBeforeShow()
	{
	}

	public override void DoAfterHide()
	{
	}
}
