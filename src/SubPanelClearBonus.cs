using UnityEngine;

/// <summary>
/// Star reward boxes. eventOpenValue counts the boxes already opened, one per 50 stars.
/// </summary>
public class SubPanelClearBonus : SubPanelBasic
{
	public int eventOpenValue;
	public ClearBoxItem[] boxes;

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

	// Box i asks for (i+1)*50 stars; the opened ones are marked received, the reached ones enabled.
	public override void DoBeforeShow()
	{
		for(int i = 0; i < boxes.Length; i++)
			boxes[i].Init((i + 1) * 50, (i + 1) * 1000, i < eventOpenValue, GAME_DATA.getTotalStar() >= (i + 1) * 50);
	}

	public override void DoAfterHide()
	{
	}
}
