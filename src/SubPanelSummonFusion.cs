using UnityEngine;
using System.Collections.Generic;

// Merging: the target pet and a partner slot; the slot opens the partner list, merging plays the
// PET_COMBINE effect. Merging leaves the pets' data as it is.
public class SubPanelSummonFusion : SubPanelBasic {

	public GameObject btnClose;
	public GameObject btnFusion;
	public GameObject btnPartner;
	public SummonListItem targetItem;
	public SummonListItem partnerItem;

	MyPetInfoData targetPet;
	MyPetInfoData partnerPet;

	static SubPanelSummonFusion instance = null;
	static Object resourceData;

	public static SubPanelSummonFusion GetInstace()
	{
		if(instance == null)
		{
			if(resourceData == null) resourceData = Resources.Load("panels/SubPanelSummonFusion", typeof(SubPanelSummonFusion));
			instance = Instantiate(resourceData) as SubPanelSummonFusion;
		}
		return instance;
	}

	public void Init(MyPetInfoData target_p)
	{
		targetPet = target_p;
		partnerPet = null;
	}

	public override void DoBeforeShow()
	{
		UIEventListener.Get(btnClose).onClick = OnClose;
		UIEventListener.Get(btnFusion).onClick = OnFusion;
		UIEventListener.Get(btnPartner).onClick = OnPartner;
		targetItem.setData(targetPet);
		SetTargetPet2(partnerPet);
	}

	public override void DoAfterHide()
	{
	}

	// The merge button shows once a partner is chosen.
	public void SetTargetPet2(MyPetInfoData partner_p)
	{
		partnerPet = partner_p;
		partnerItem.gameObject.SetActive(partnerPet != null);
		btnFusion.SetActive(partnerPet != null);
		if(partnerPet != null) partnerItem.setData(partnerPet);
	}

	void OnPartner(GameObject go)
	{
		SubPanelSummonFusionSelect.GetInstace().Init(targetPet);
		SubPanelSummonFusionSelect.GetInstace().ShowPanel();
	}

	void OnFusion(GameObject go)
	{
		HidePanel();
		GAME_DATA.C_EffectDatas = new Dictionary<string, string> { { "PET_SLOT", targetPet.uniqueID } };
		SubPanelSummonEffect.GetInstace().Init("PET_COMBINE");
		SubPanelSummonEffect.GetInstace().ShowPanel();
	}

	void OnClose(GameObject go)
	{
		HidePanel();
	}
}
