using UnityEngine;
using System.Collections.Generic;

// Costume list from StandaloneManager.GetCostumeInfoDic: a row per costume, named by its code. Tapping
// an owned row selects it, a GOLD row buys it; STAR and STAGE rows only show their condition.
public class SubPanelCostumeChange : SubPanelBasic {

	public GameObject btnClose;
	public GameObject itemTemplate;
	public float itemHeight = 100f;

	Dictionary<string, GameObject> rows;

	static SubPanelCostumeChange instance = null;
	static Object resourceData;

	public static SubPanelCostumeChange GetInstace()
	{
		if(instance == null)
		{
			if(resourceData == null) resourceData = Resources.Load("panels/SubPanelCostumeChange", typeof(SubPanelCostumeChange));
			instance = Instantiate(resourceData) as SubPanelCostumeChange;
		}
		return instance;
	}

	public static void Hide()
	{
		if(instance == null) return;
		instance.HidePanel();
	}

	// Rows are made once: the row's name is its costume code, and the row itself is the button.
	public void Init()
	{
		if(rows != null) return;
		rows = new Dictionary<string, GameObject>();
		foreach(string code in StandaloneManager.instance.GetCostumeInfoDic().Keys)
		{
			GameObject row = Instantiate(itemTemplate) as GameObject;
			row.name = code;
			row.transform.parent = itemTemplate.transform.parent;
			row.transform.localPosition = new Vector3(0f, -itemHeight * rows.Count, 0f);
			UIEventListener.Get(row).onClick = OnClickItem;
			rows[code] = row;
		}
		itemTemplate.SetActive(false);
	}

	public override void DoBeforeShow()
	{
		UIEventListener.Get(btnClose).onClick = OnClose;
		Refresh();
	}

	public override void DoAfterHide()
	{
	}

	// Owned rows show "selected" on the costume in use; the others show price kind and amount,
	// e.g. "GOLD 10,000", "STAR 300", "STAGE 10".
	void Refresh()
	{
		foreach(KeyValuePair<string, Dictionary<string, string>> p in StandaloneManager.instance.GetCostumeInfoDic())
		{
			Transform row = rows[p.Key].transform;
			bool owned = StandaloneManager.instance.IsSelectableCostume(p.Key);
			string[] price = p.Value["PRICE"].Split(':');
			row.FindChild("lblName").GetComponent<UILabel>().text = TextData.instance.GetText("CHAR_NAME_" + p.Key);
			row.FindChild("lblPrice").GetComponent<UILabel>().text = owned ? "" : price[0] + " " + Util.GetCommaNumber(price[1]);
			row.FindChild("selected").gameObject.SetActive(p.Key == StandaloneManager.instance.GetNowCostume());
		}
	}

	void OnClickItem(GameObject go)
	{
		string code = go.name;
		string[] price = StandaloneManager.instance.GetCostumeInfoDic()[code]["PRICE"].Split(':');
		if(StandaloneManager.instance.IsSelectableCostume(code))
		{
			StandaloneManager.instance.SelectCostume(code);
		}
		else if(price[0] == "GOLD" && GAME_DATA.IsEnoughGold(int.Parse(price[1])))
		{
			StandaloneManager.instance.UseGold(int.Parse(price[1]));
			StandaloneManager.instance.BuyCostume(code);
			StageSelectSceneManager.instance.fixedUIManager.Refresh();
		}
		Refresh();
	}

	void OnClose(GameObject go)
	{
		HidePanel();
	}
}
