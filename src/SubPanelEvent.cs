/// <summary>
/// Only hidden by SubPanelsManager, which skips it while it was never created.
/// </summary>
public class SubPanelEvent : SubPanelBasic
{
	static SubPanelEvent instance = null;

	public static void Hide()
	{
		if(instance == null) return;
		instance.HidePanel();
	}

	public override void DoBeforeShow() {}
	public override void DoAfterHide() {}
}
