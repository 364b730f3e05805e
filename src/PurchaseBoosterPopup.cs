/*
 * Popup for buying a booster in up to three pack sizes. GetInstace instantiates the prefab under
 * the stage ready menu and keeps one instance. ShowPanel picks the booster art by name. It then
 * builds the buy buttons from the "BSTR" entries of GAME_DATA.abpriceList whose key names this
 * booster, and stores their keys and values in two parallel arrays. purchase1, purchase5 and
 * purchase10 read slots 0, 1 and 2 of those arrays, so ShowPanel must have run for the same
 * booster first. Ruby prices go through a confirmation popup before the matching BuyNow; other
 * prices buy at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class PurchaseBoosterPopup : SubPanelBasic {

 	public UILabel myGold;		
	public UILabel myRuby;
	public UILabel labelBoosterDesc;

	public GameObject btnOpenShop_gold;
	public GameObject btnOpenShop_ruby;

	/// <summary>
	/// Filled in ShowPanel in the enumeration order of the matching entries; index i matches
	/// btnBuy[i] and the purchase method for that slot.
	/// </summary>
	private string[] boosterProducIds;
	private string[] boosterPrices;


	public UISprite sprBooster;
	public UISprite sprBoosterName;
	public  GameObject[] btnBuy;

	private static Object resourceData;
	private string boosterName;

    private static PurchaseBoosterPopup instance = null;
    public static PurchaseBoosterPopup GetInstace()
    {
		if(instance == null) {
  			if(resourceData==null){
        		resourceData = Resources.Load("panels/SubPanelPurchaseBooster", typeof(PurchaseBoosterPopup));
			}
			
          	// The prefab is loaded once into the static resourceData, and the scale is reset
          	// because changing the parent changes local scale.
          	instance = Instantiate(resourceData) as PurchaseBoosterPopup;
			instance.transform.parent = StageReadySubMenu.instance.transform;
			instance.transform.localScale = Vector3.one;

        }
        return instance;
    }

 
    public void Init( )
    {
		UIEventListener.Get(btnOpenShop_gold.gameObject).onClick = OnClickOpenGoldShop;
	}


	public override void DoBeforeShow() {
	}
	
	public override void DoAfterHide() {
	}

	public void ShowPanel(string _bn, int _depth) {
		ShowPanel();
		Debug.Log(" PurchaseBoosterPopup, boosterName:"  + _bn);
		transform.GetComponent<UIPanel>().depth = _depth;

		boosterName = _bn;

		myGold.text = Util.GetCommaNumber(GAME_DATA.gold);
		myRuby.text = Util.GetCommaNumber(GAME_DATA.ruby);

		// A name not listed here leaves the sprites and description from the previous call; LIFE3
		// also keeps the previous name sprite.
		if(_bn == "LIFE1") {
			sprBooster.spriteName ="img_item_booster01";
			labelBoosterDesc.text = TextData.instance.GetText("WORLDMAP");
			sprBoosterName.spriteName = "img_text_booster01";
		}
		else if(_bn == "LIFE2") {
			sprBooster.spriteName ="img_item_booster02";
			labelBoosterDesc.text = TextData.instance.GetText("WORLDMAP");
			sprBoosterName.spriteName = "img_text_booster02";
		}
		else if(_bn == "SHIELD") {
			sprBooster.spriteName ="img_item_booster01";
			labelBoosterDesc.text = TextData.instance.GetText("WORLDMAP");
			sprBoosterName.spriteName = "img_text_booster01";
		}
		else if(_bn == "POTION") {
			sprBooster.spriteName ="img_item_booster02";
			labelBoosterDesc.text = TextData.instance.GetText("WORLDMAP");
			sprBoosterName.spriteName = "img_text_booster02";
		}
		else if(_bn == "LIFE3") {
			sprBooster.spriteName ="img_item_booster03";
			labelBoosterDesc.text = TextData.instance.GetText("WORLDMAP");
		}
		else if(_bn == "MAGNET") {
			sprBooster.spriteName ="img_item_booster04";
			labelBoosterDesc.text = TextData.instance.GetText("WORLDMAP");
			sprBoosterName.spriteName = "img_text_booster04";
			Debug.Log( " MAGNET");

		}

		sprBoosterName.MakePixelPerfect();

		// Field 1 of each key split on ':' is compared with the booster name; a key with no ':'
		// would throw IndexOutOfRangeException.
		if(GAME_DATA.abpriceList != null  &&  GAME_DATA.abpriceList.ContainsKey("BSTR")) {
			Dictionary<string,string> boosterProducts = GAME_DATA.abpriceList["BSTR"];

			// This first pass only counts matches to size the arrays; the second pass fills them.
			int _cnt = 0;
			foreach(KeyValuePair<string, string> p in boosterProducts ) {
				string[] keyStr = p.Key.Split(':');
				if(keyStr[1] == boosterName) _cnt++;
			}
			boosterProducIds = new string[_cnt];
			boosterPrices = new string[_cnt];


			int i = 0;
			// All three buttons are hidden first so only slots with a matching product show.
			// Matches fill btnBuy in order, so their count must stay within its length.
			btnBuy[0].gameObject.SetActive(false);
			btnBuy[1].gameObject.SetActive(false);
			btnBuy[2].gameObject.SetActive(false);
			foreach(KeyValuePair<string, string> p in boosterProducts ) {
				string[] keyStr = p.Key.Split(':');
				if(keyStr[1] != boosterName) continue;

				Dictionary<string,string> _productStr =  Util.StringToDictionary(p.Value, '|', ';');
				boosterProducIds[i] = p.Key;
				boosterPrices[i] = p.Value;
				btnBuy[i].gameObject.SetActive(true);

				// btn_gold or btn_ruby
				if(_productStr.ContainsKey("PRICE")) {
					// Part 0 of PRICE picks gold or ruby button art and part 1 becomes the price
					// label, so "RUBY:30" gives the ruby sprite and "30".
					string[] _price = _productStr["PRICE"].Split(':');
					if(_price[0] == "GOLD") {
						btnBuy[i].transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "ibtn_buybooster_gold";
					} else if(_price[0] == "RUBY") {
						btnBuy[i].transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "ibtn_buybooster_ruby";
					}
					btnBuy[i].transform.FindChild("Label_price").GetComponent<UILabel>().text = _productStr["PRICE"].Split(':')[1];
				}
					
				// qty
				if(_productStr.ContainsKey("QTY")) {
					btnBuy[i].transform.FindChild("Label_qty").GetComponent<UILabel>().text = TextData.instance.GetText("WORLDMAP",_productStr["QTY"]);
				}

				// bonus text
				if(_productStr.ContainsKey("TEXT")) {
					// The bonus badge is set both ways because the same buttons are reused on
					// every show.
					btnBuy[i].transform.FindChild("bonus").gameObject.SetActive(true);
					btnBuy[i].transform.FindChild("bonus").FindChild("Label").GetComponent<UILabel>().text  = _productStr["TEXT"];
				} else {
					btnBuy[i].transform.FindChild("bonus").gameObject.SetActive(false);
				}

				i++;
			}

		}
		transform.localPosition = new Vector3(0,0,0);
	}

	public void purchase1() {
		// The indexer throws KeyNotFoundException if the product key is missing; a RUBY entry
		// means the player must confirm first.
		Dictionary<string, int> _productPrice = GAME_DATA.priceIntDic[boosterProducIds[0]];
		if ( _productPrice.ContainsKey("RUBY")  ) {
			// The confirmation text takes the quantity and the amount part of PRICE from this
			// booster's T1 entry.
			Dictionary<string, string> myInfo = GAME_DATA.myPriceDic["BSTR:"+boosterName+":T1"] ;
			UISystemPopup.OpenPopup(TextData.instance.GetText("WORLDMAP", myInfo["QTY"], myInfo["PRICE"].Split(':')[1])  , BuyNow1, null);
		} else BuyNow1();
	}


	/// <summary>
	/// Runs directly or as the popup's confirm callback; its only effect is hiding the panel.
	/// </summary>
	void BuyNow1() {
		string[] _bVal =  boosterPrices[0].Split('|');
		HidePanel();
	}

	/// <summary>
	/// Same flow as purchase1, using slot 1 and tier T2.
	/// </summary>
	public void purchase5() {
		Dictionary<string, int> _productPrice = GAME_DATA.priceIntDic[boosterProducIds[1]];
		if ( _productPrice.ContainsKey("RUBY")  ) {
			Dictionary<string, string> myInfo = GAME_DATA.myPriceDic["BSTR:"+boosterName+":T2"] ;
			UISystemPopup.OpenPopup(TextData.instance.GetText("WORLDMAP", myInfo["QTY"], myInfo["PRICE"].Split(':')[1])  , BuyNow5, null);
		} else BuyNow5();
	}

	void BuyNow5() {
		string[] _bVal =  boosterPrices[1].Split('|');
		HidePanel();
	}

	/// <summary>
	/// Same flow as purchase1, using slot 2 and tier T3.
	/// </summary>
	public void purchase10() {
		Dictionary<string, int> _productPrice = GAME_DATA.priceIntDic[boosterProducIds[2]];
		if ( _productPrice.ContainsKey("RUBY")  ) {
			Dictionary<string, string> myInfo = GAME_DATA.myPriceDic["BSTR:"+boosterName+":T3"] ;
			UISystemPopup.OpenPopup(TextData.instance.GetText("WORLDMAP", myInfo["QTY"], myInfo["PRICE"].Split(':')[1])  , BuyNow10, null);
		} else BuyNow10();
	}

	void BuyNow10() {
		string[] _bVal =  boosterPrices[2].Split('|');
		HidePanel();
	}



	/// <summary>
	/// The shop is initialized each time before it is shown.
	/// </summary>
	void OnClickOpenGoldShop(GameObject go) {
		SubPanelShop.GetInstace().Init();
		SubPanelShop.GetInstace().ShowPanel();
	}


}
