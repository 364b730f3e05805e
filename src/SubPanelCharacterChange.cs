using UnityEngine;
using System.Collections.Generic;

// Character list: one CharacterShopListItem per character of the CHAR price list.
public class SubPanelCharacterChange : SubPanelBasic {

	public GameObject btnClose;
	public CharacterShopListItem[] items;
	public string selectedCharID;

	public static SubPanelCharacterChange instance = null;
	static Object resourceData;

	public static SubPanelCharacterChange GetInstace()
	{
		if(instance == null)
		{
			if(resourceData == null) resourceData = Resources.Load("panels/SubPanelCharacterChange", typeof(SubPanelCharacterChange));
			instance = Instantiate(resourceData) as SubPanelCharacterChange;
		}
		return instance;
	}

	public static void Hide()
	{
		if(instance == null) return;
		instance.HidePanel();
	}

	public override void DoBeforeShow()
	{
		UIEventListener.Get(btnClose).onClick = OnClose;
		int i = 0;
		foreach(KeyValuePair<string, string> p in GAME_DATA.abpriceList["CHAR"])
		{
			items[i++].Init(p.Key.Split(':')[1], Util.StringToDictionary(p.Value, '|', ';'));
		}
	}

	// A character picked in the list is kept through its costume when that costume is owned;
	// else the costume in use puts its own character back.
	public override void DoAfterHide()
	{
		foreach(CharacterShopListItem item in items) item.releaseKeyEvent();
		string costume = string.IsNullOrEmpty(selectedCharID) ? null : GAME_DATA.GetCostume(selectedCharID);
		if(costume != null) StandaloneManager.instance.SelectCostume(StandaloneManager.instance.IsSelectableCostume(costume) ? costume : StandaloneManager.instance.GetNowCostume());
		selectedCharID = null;
	}

	// Runs before the new USING_CHAR is set: the item shown as selected goes back to selectable.
	public void UnselectAllItem()
	{
		foreach(CharacterShopListItem item in items)
		{
			if(!item.btn_selected.activeSelf) continue;
			item.btn_selected.SetActive(false);
			item.btn_select.SetActive(true);
		}
	}

	void OnClose(GameObject go)
	{
		HidePanel();
	}
}
