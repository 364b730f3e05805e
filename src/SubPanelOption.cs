/// <summary>
/// Only hidden by SubPanelsManager; nothing opens it.
/// </summary>
public class SubPanelOption : SubPanelBasic
{
	static SubPanelOption instance = null;

	public static void Hide()
	{
		if(instance == null) return;
		instance.HidePanel();
	}

	public override void DoBeforeShow()
	{
	}

	public override void DoAfterHide()
	{
	}
}
