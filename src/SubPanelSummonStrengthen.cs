using UnityEngine;
using System.Collections.Generic;

// Training: shows the pet; start plays the PET_ENFORCE effect, which ends on the result panel of the
// same pet. Training leaves the pet's data as it is.
public class SubPanelSummonStrengthen : SubPanelBasic {

	public GameObject btnClose;
	public GameObject btnStart;
	public SummonListItem summonListItem;

	MyPetInfoData myPid;

	static SubPanelSummonStrengthen instance = null;
	static Object resourceData;

	public static SubPanelSummonStrengthen GetInstace()
	{
		if(instance == null)
		{
			if(resourceData == null) resourceData = Resources.Load("panels/SubPanelSummonStrengthen", typeof(SubPanelSummonStrengthen));
			instance = Instantiate(resourceData) as SubPanelSummonStrengthen;
		}
		return instance;
	}

	public void Init(MyPetInfoData pet_p)
	{
		myPid = pet_p;
	}

	public override void DoBeforeShow()
	{
		UIEventListener.Get(btnClose).onClick = OnClose;
		UIEventListener.Get(btnStart).onClick = OnStart;
		summonListItem.setData(myPid);
	}

	public override void DoAfterHide()
	{
	}

	void OnStart(GameObject go)
	{
		HidePanel();
		GAME_DATA.C_EffectDatas = new Dictionary<string, string> { { "PET_SLOT", myPid.uniqueID } };
		SubPanelSummonEffect.GetInstace().Init("PET_ENFORCE");
		SubPanelSummonEffect.GetInstace().ShowPanel();
	}

	void OnClose(GameObject go)
	{
		HidePanel();
	}
}
