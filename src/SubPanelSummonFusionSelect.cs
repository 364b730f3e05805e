/*
 * Lists the player's pets that can be fusion partners for a target pet and passes the chosen one
 * back to SubPanelSummonFusion. A candidate must have the target's grade and be level 5, and the
 * target itself is excluded. Candidates are packed five per row into the scroll view. Init must
 * run first, because both the list build and DoAfterHide read targetPet. Hiding the panel rebuilds
 * the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class SubPanelSummonFusionSelect : SubPanelBasic {
	public static SubPanelSummonFusionSelect instance = null;
	private static Object resourceData = null;
	public GameObject btnClose;


	public ScrollViewContent scrollContents;

	private MyPetInfoData targetPet;
	
	public static SubPanelSummonFusionSelect GetInstace()
	{
		if (instance == null){
			if(resourceData==null){
				resourceData = Resources.Load("panels/SubPanel_SummonFusion_Select",typeof(SubPanelSummonFusionSelect));
			}			
			
			instance = Instantiate(resourceData) as SubPanelSummonFusionSelect;
		}
		return instance;
	}
	
	public static void Hide(){
		if(instance==null){	return; }
		instance.HidePanel ();
	}
	
	
	public void Init(MyPetInfoData _pet){
		targetPet = _pet;
		InitPetList (targetPet.pid.GRADE);
	}
	public override void DoBeforeShow()
	{
		UIEventListener.Get (btnClose.gameObject).onClick = OnClose;
	}
	
	void Update () {
	}
	

	
	public override void DoAfterHide()
	{
		InitPetList (targetPet.pid.GRADE);
	}

	private void OnClose(GameObject go){
		HidePanel ();
	}

	/// <summary>
	/// Rows are filled five at a time, so 7 candidates give rows of 5 and 2, and the last three
	/// slots of the second row stay null. With no candidates, the scroll view gets an empty list.
	/// </summary>
	public void InitPetList(string grade){
		List<MyPetInfoData> myPetList = new List<MyPetInfoData>();
		Debug.Log ("fusion select, grade="+grade);
		foreach(KeyValuePair<string,MyPetInfoData> item in GAME_DATA.myPetManager.myPetDic){
			// Pets are compared by uniqueID, so the target is skipped even if it also meets the
			// grade and level rule.
			if(item.Value.uniqueID == targetPet.uniqueID){
				//skip if it is same pet
				continue;
			}else if(item.Value.pid.GRADE == grade && item.Value.GetLevel() == 5){
				myPetList.Add(item.Value);
			}
		}

		List<object>	clist= new List<object> ();
		int i = 0;
		int MAX_COUNT = myPetList.Count;
		int col = 5;
		while(i<MAX_COUNT) {
			PetInfoGroup item = new PetInfoGroup();
			item.petInfoArr = new MyPetInfoData[col];
			for(int jj = 0;jj<col;jj++){
				if(i<MAX_COUNT){
					item.petInfoArr[jj] = myPetList[i];
					i++;
				}
			}
			
			clist.Add(item);
		}
		scrollContents.setData (clist);
		
		// Click handlers are attached after setData, and only to groups GetItem returns as
		// non-null.
		for(int i2 =0;i2<scrollContents.GetDataLength();i2++){
			SummonListItemGroup group = (SummonListItemGroup)scrollContents.GetItem (i2);
			if(group!=null){
				foreach(SummonListItem _item in group.itemList){
					UIEventListener.Get (_item.colliderObj).onClick = this.OnSelectItem;
				}
			}
		} 	
	}
	
	private void OnSelectItem(GameObject go)
	{
		// The clicked object is the item's collider, so its parent carries the SummonListItem
		// whose pet becomes the second fusion pet.
		SubPanelSummonFusion.GetInstace ().SetTargetPet2(go.transform.parent.GetComponent<SummonListItem> ().GetMyPetInfo() );	
		HidePanel ();
		
	}



	
}
