using UnityEngine;

// Summon result: the egg of the pet's grade cracks and shows the pet; skip shows it at once.
public class SubPanelSummonComplete : SubPanelBasic {

	public GameObject btnClose;
	public GameObject btnSkip;
	public SummonEgg egg;

	string uniqueID;

	static SubPanelSummonComplete instance = null;
	static Object resourceData;

	public static SubPanelSummonComplete GetInstace()
	{
		if(instance == null)
		{
			if(resourceData == null) resourceData = Resources.Load("panels/SubPanelSummonComplete", typeof(SubPanelSummonComplete));
			instance = Instantiate(resourceData) as SubPanelSummonComplete;
		}
		return instance;
	}

	public void Init(string uniqueID_p)
	{
		uniqueID = uniqueID_p;
	}

	// InitPet reads this panel's currentLayer, so it runs here, after ShowPanel set it. A skip or an
	// earlier grade switched eggs off: all are switched on again first.
	public override void DoBeforeShow()
	{
		UIEventListener.Get(btnClose).onClick = OnClose;
		UIEventListener.Get(btnSkip).onClick = OnSkip;
		foreach(SkeletonAnimation eggAni in egg.eggBrokenAni) eggAni.gameObject.SetActive(true);
		egg.particleEffect.gameObject.SetActive(true);
		egg.InitPet(GAME_DATA.myPetManager.GetPetData(uniqueID));
		StartCoroutine(egg.StartEggBrokenAndShowPetAni());
	}

	public override void DoAfterHide()
	{
	}

	void OnSkip(GameObject go)
	{
		egg.AniSkipping();
	}

	void OnClose(GameObject go)
	{
		HidePanel();
	}
}
