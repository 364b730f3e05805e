/*
 * Sells one character for rubies, with a gold bonus. Init reads the character's price entry and
 * must run before a buy, since OnBuy uses the price and bonus fields it sets. A buy subtracts the
 * rubies, adds the gold and records the character as owned with its A costume at level 1. It then
 * reruns the character list's item setup.
 */
using UnityEngine;
using System.Collections.Generic;

// Purchase of a character not yet owned: ruby price, gold bonus.
public class SubPanelCharacterView : SubPanelBasic {

	public GameObject btnClose;
	public GameObject btnBuy;
	public UILabel lblName;
	public UILabel lblPrice;
	public UILabel lblBonus;

	string charID;
	int price;
	int bonusGold;

	static SubPanelCharacterView instance = null;
	static Object resourceData;

	public static SubPanelCharacterView GetInstace()
	{
		if(instance == null)
		{
			if(resourceData == null) resourceData = Resources.Load("panels/SubPanelCharacterBuy", typeof(SubPanelCharacterView));
			instance = Instantiate(resourceData) as SubPanelCharacterView;
		}
		return instance;
	}

	public void Init(string charID_p)
	{
		charID = charID_p;
		Dictionary<string, string> info = GAME_DATA.myPriceDic["CHAR:" + charID];
		lblName.text = info["NAME"];
		// PRICE is read as kind:amount, so "RUBY:300" gives 300. A value with no colon throws
		// here.
		price = int.Parse(info["PRICE"].Split(':')[1]);
		bonusGold = int.Parse(Util.StringToDictionary(info["BONUS"])["GOLD"]);
		lblPrice.text = Util.GetCommaNumber(price);
		lblBonus.text = Util.GetCommaNumber(bonusGold);
	}

	public override void DoBeforeShow()
	{
		UIEventListener.Get(btnClose).onClick = OnClose;
		UIEventListener.Get(btnBuy).onClick = OnBuy;
	}

	public override void DoAfterHide()
	{
	}

	void OnClose(GameObject go)
	{
		HidePanel();
	}

	// Too few rubies: nothing happens.
	void OnBuy(GameObject go)
	{
		if(GAME_DATA.ruby < price) return;
		GAME_DATA.ruby -= price;
		StandaloneManager.instance.AddGold(bonusGold);
		// Substring(4) drops the id's first four characters, so charID "CHAR2" gives
		// "CSTM:CSTM2A,LV:1".
		GAME_DATA.C_CharacterDatas[charID] = "CSTM:CSTM" + charID.Substring(4) + "A,LV:1";
		HidePanel();
		SubPanelCharacterChange.instance.DoBeforeShow();
	}
}
