/*
 * Builds one row of the character shop from a character ID and its price dictionary. Init hides
 * every button and panel, then picks one of two layouts. If GAME_DATA.C_CharacterDatas holds the
 * ID, the character is owned: the row shows the select or selected button and reads the level from
 * the stored data. Otherwise the row shows a preview sprite, the buy button, the price, any bonus
 * and a struck-through original price. Update spins the backlight of the character in use.
 * OnSelect writes the shared "USING_CHAR" option and tells SubPanelCharacterChange which ID was
 * chosen.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterShopListItem : MonoBehaviour {
	
	public GameObject 	btn_buy;
	public GameObject 	btn_select;
	public GameObject 	btn_selected;
	public GameObject	btnLevelUp;
	public UILabel			labelLevel;
	public UILabel 			labelHp;
	public UILabel 			labelSkill;
	
	public GameObject		sprEvent;
	
	string charID;
	string charName;
	string charPrice;
	string charBonus;
	string charIcon;
	string charOrgPrice;	
	int charLevel;

	public UISprite 	pnlCharDisplay;
	public GameObject	pnlEvent;
	public GameObject 	pnlBonus;

	public UISprite		sprCharName;
	public UILabel		labelPrice;
	public UILabel		lblBonus;
	public UILabel		labelOrgPrice;
	int 				price; 
	string				bonusType;
	int					bonusValue;

	public GameObject 	sprBacklight;

	Dictionary<string,string> priceData;
	
	public void Init( string _charID, Dictionary<string, string> _priceData)
	{
		charID = _charID;
		charName = Util.GetDictionaryValue(_priceData,"NAME");
		charPrice = Util.GetDictionaryValue(_priceData,"PRICE");		
		charBonus = Util.GetDictionaryValue(_priceData,"BONUS");
		charIcon = Util.GetDictionaryValue(_priceData,"ICON");
		charOrgPrice = Util.GetDictionaryValue(_priceData,"ORG_PRC");
		
		Dictionary<string,string> bonusData = null;
		if(!string.IsNullOrEmpty(charBonus))
		{
		    // BONUS is split on ',' between entries and ':' within each. The result stays null
		    // when BONUS is empty, and the bonus panel below treats null like an empty dictionary.
		    bonusData = Util.StringToDictionary( _priceData["BONUS"], ',',':' );
		}
		
		// Any other ID leaves the name sprite as it was in the prefab.
		if( _charID == "CHAR1" )
		{
			sprCharName.spriteName = "text_character_chloe";
		} else if( _charID == "CHAR2" )
		{
			sprCharName.spriteName = "text_character_ryan";
		} else if( _charID == "CHAR3" )
		{
			sprCharName.spriteName = "text_character_pongku";
		}
		
		sprCharName.MakePixelPerfect();

		
		price = 0;
		if( charPrice != "NOT_FOR_SALE" )
		    price = int.Parse(charPrice.Substring(charPrice.IndexOf(':')+1));
		
		// Everything is hidden first, so only the owned or unowned branch below decides what
		// becomes visible.
		pnlBonus.gameObject.SetActive(false);
		pnlEvent.gameObject.SetActive(false);
		labelOrgPrice.gameObject.SetActive(false);
		labelPrice.gameObject.SetActive(false);
		btn_buy.SetActive(false);
		btn_select.SetActive(false);
		btn_selected.SetActive(false);
		
		// Assigning with '=' replaces earlier handlers, so calling Init again on the same row does
		// not stack click handlers.
		UIEventListener.Get( btn_buy.gameObject ).onClick = OnBuy;
		UIEventListener.Get( btn_select.gameObject ).onClick = OnSelect;
		UIEventListener.Get( btnLevelUp.gameObject ).onClick = OnLevelUp;

		charLevel = 1;
		if(GAME_DATA.C_CharacterDatas.ContainsKey(charID))
		{
			pnlCharDisplay.gameObject.SetActive(false);
			
			
			if( GAME_DATA.gameOptions["USING_CHAR"] == charID )
			{
				btn_selected.SetActive(true);
			}
			else
			{
				btn_select.SetActive(true);
			}
			
			var info = Util.StringToDictionary(GAME_DATA.C_CharacterDatas[charID],',',':');
			
			// The stored character string must contain an LV entry. If it is missing, the
			// dictionary indexer throws KeyNotFoundException.
			charLevel = int.Parse(info["LV"]);
			
		} else {
			pnlCharDisplay.gameObject.SetActive(true);
			// An unowned CHAR1 keeps whatever preview sprite the prefab already has.
			if(charID == "CHAR2")
			{
				pnlCharDisplay.spriteName = "img_sample_character02";
			} else if (charID == "CHAR3") {
				pnlCharDisplay.spriteName = "img_sample_character03";
			}
			pnlCharDisplay.MakePixelPerfect();
			
			btn_buy.SetActive(true);
			btnLevelUp.SetActive(false);
			
			labelPrice.gameObject.SetActive(true);		
			labelPrice.text = price.ToString();
			if( bonusData == null || bonusData.Keys.Count == 0 )
			{
				pnlBonus.gameObject.SetActive(false);
			}
			else
			{
				pnlBonus.gameObject.SetActive(true);	
				// Only one bonus is shown, checked in the order GOLD, then RUBY, then SHOE. With
				// "GOLD:500,RUBY:3" only the gold amount appears.
				if( Util.ContainsKey(bonusData,"GOLD"))
				{
					lblBonus.text = Util.GetCommaNumber(bonusData["GOLD"]);
				}
				else if( Util.ContainsKey(bonusData,"RUBY"))
				{
					lblBonus.text = Util.GetCommaNumber(bonusData["RUBY"]);
				}
				else if( Util.ContainsKey(bonusData,"SHOE"))
				{
					lblBonus.text = Util.GetCommaNumber(bonusData["SHOE"]);
				}
			}
			pnlEvent.gameObject.SetActive(false);	
			if(!string.IsNullOrEmpty(charOrgPrice))
			{
				pnlEvent.gameObject.SetActive(true);			
				
				labelOrgPrice.gameObject.SetActive(true);
				// The part after ':' is the amount, so "RUBY:500" shows "500". A value without ':'
				// throws IndexOutOfRangeException here.
				labelOrgPrice.text = charOrgPrice.Split(':')[1];
				// The strike-through line scales with text length at 0.1 per character. For
				// example, "500" gives a width scale of 0.3.
				labelOrgPrice.transform.FindChild("line").localScale = new Vector3( 0.1f * labelOrgPrice.text.Length, 0.02f, 1f );
			}
		}
		
		// Unowned characters fall back to level 1, so HP and skill text come from the level-1
		// data.
		labelLevel.text = "Lv."+charLevel.ToString();
		labelHp.text = ResourceManager.GetCharInfoData(_charID,charLevel).GetHP().ToString ();
		labelSkill.text = ResourceManager.GetCharSkillData ( _charID, charLevel ).GetInfoText ();
    }
	
	void Update()
	{
		if( GAME_DATA.gameOptions["USING_CHAR"] == charID )
		{
			// This check runs every frame, and only the row of the character in use rotates its
			// backlight, at 50 degrees per second.
			sprBacklight.transform.Rotate( Vector3.back * 50 * Time.deltaTime );
		}
	}
	
	void unselectAll()
	{
		btn_buy.SetActive(false);
		btn_select.SetActive(false);
		btn_selected.SetActive(false);
	}
	
	// 선택
	void OnSelect(GameObject go)
	{
		// Every row is cleared first, so after this call only this row shows the selected button.
		SubPanelCharacterChange.instance.UnselectAllItem();
		unselectAll();
		
		GAME_DATA.gameOptions["USING_CHAR"] = charID;
		
		btn_selected.SetActive(true);
		
		SubPanelCharacterChange.instance.selectedCharID = charID;
	}
	void OnBuy(GameObject go)
	{
			SubPanelCharacterView.GetInstace().Init(charID);
        	SubPanelCharacterView.GetInstace().ShowPanel();
    }
	void OnLevelUp(GameObject go)
	{
	}
	
	public void releaseKeyEvent()
	{
		// This removes the buy and select handlers that Init attached.
		UIEventListener.Get( btn_buy.gameObject ).onClick -= OnBuy;
		UIEventListener.Get( btn_select.gameObject ).onClick -= OnSelect;
	}
}
