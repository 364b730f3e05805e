/*
 * Shop panel kept as a lazily created singleton loaded from a resource prefab. OpenShop_GOLD
 * creates it if needed and shows it. ShowPanel's hook refreshes the gold label and fills the four
 * item slots from the in-app purchase client's product list, or with fixed fallback prices when
 * the client is not connected. RefreshButtons then shows the two gold packs plus either the
 * ad-reward slot or the ad-removal slot, depending on whether ads were removed.
 */
using UnityEngine;
using System.Collections;

public class SubPanelShop : SubPanelBasic {

    //아이템 로컬 리소스 가격정보
    ArrayList goldPriceList;


    public UILabel lblGold;
    public UILabel lblTitle;


    public ShopItemScript[] items;


    public static SubPanelShop instance = null;
    static Object resourceData;
    void Start()
    {

    }


    /// <summary>
    /// Loads the prefab once and keeps it in resourceData. It instantiates only while instance is
    /// null, so later calls return the same panel.
    /// </summary>
    public static SubPanelShop GetInstace()
    {
        if (SubPanelShop.instance == null)
        {
            if (resourceData == null)
            {
                resourceData = Resources.Load("panels/SubPanelShop", typeof(SubPanelShop));
            }
            SubPanelShop.instance = Instantiate(resourceData) as SubPanelShop;
        }
        return SubPanelShop.instance;
    }

    public static bool IsOpened()
    {
        if (instance != null)
        {
            // HidePanel parks the panel at x -3000 and ShowPanel puts it at 0, so any x above -100
            // counts as open.
            if (instance.gameObject.transform.localPosition.x > -100f)
            {
                return true;
            }
        }
        return false;
    }

    public static void Hide()
    {
        if (instance == null)
        {
            return;
        }

        instance.HidePanel();
    }

    public void Init()
    {
    }

    public override void DoBeforeShow()
    {
        Debug.Log("DoBeforeShow ");
        this.refreshGoldRuby();
        showGoldTab();

    }

    //골드 보유량 갱신
    public void refreshGoldRuby()
    {
        lblGold.text = Util.GetCommaNumber(GAME_DATA.gold);
    }

    void initGoldItems()
    {
        // When connected, a slot is filled only for a product whose id matches one of the three
        // known ids. Other products are ignored, and a known product that is absent leaves its
        // slot unchanged.
        if (UM_InAppPurchaseManager.Client.IsConnected)
        {
            for (int i = 0; i < UM_InAppPurchaseManager.InAppProducts.Count; i++)
            {
                UM_InAppProduct product = UM_InAppPurchaseManager.InAppProducts[i];

                if(product.AndroidId == "wa_gold_10000")
                {
                    items[0].init(
                        product.AndroidId,
                        "10,000",
                        product.ActualPrice,
                        product.LocalizedPrice.Replace(" ", string.Empty)
                        );
                }
                else if (product.AndroidId == "wa_gold_120000")
                {
                    items[1].init(
                        product.AndroidId,
                        "120,000",
                        product.ActualPrice,
                        product.LocalizedPrice.Replace(" ", string.Empty)
                        );
                }
                else if(product.AndroidId == "wa_adremove")
                {
                    items[3].init(
                        product.AndroidId,
                        TextData.instance.GetText("BTN_REMOVE_ADS"),
                        product.ActualPrice,
                        product.LocalizedPrice.Replace(" ", string.Empty)
                        );
                }
            }
            
        }
        else    //로컬에러. 테스트기기 구글계정 설정 점검
        {
            items[0].init(
                "wa_gold_10000",
                "10,000",
                "0.99",
                "US$0.99"
                );

            //2
            items[1].init(
                "wa_gold_120000",
                "120,000",
                "9.99",
                "US$9.99"
                );

            //광고제거
            items[3].init(
                "wa_adremove",
                TextData.instance.GetText("BTN_REMOVE_ADS"),
                "1.99",
                "US$1.99"
                );
        }


        // Slot 2 is always the free ad-reward item, whatever the connection state, labelled with
        // the reward gold amount.
        items[2].init("FREE",
            StandaloneManager.AD_REWARD_GOLD.ToString(),
            "FREE",
            TextData.instance.GetText("BTN_ADS"));

        lblTitle.text = TextData.instance.GetText("SHOP_TITLE");
        lblGold.text = Util.GetCommaNumber(GAME_DATA.gold);

        this.RefreshButtons();
    }

    public void RefreshButtons()
    {
        items[0].gameObject.SetActive(true);
        items[1].gameObject.SetActive(true);
        items[2].gameObject.SetActive(false);
        items[3].gameObject.SetActive(false);
        // With ads removed, slot 2 (ad reward) is shown. Otherwise slot 3 (remove ads) is shown
        // and moved to slot 2's position, so exactly one of the two occupies that spot.
        if (StandaloneManager.instance.IsRemovedAds() == true)
        {
            items[2].gameObject.SetActive(true);
        }
        else
        {
            items[3].gameObject.SetActive(true);
            items[3].gameObject.transform.position = items[2].gameObject.transform.position;
        }
    }


    public override void DoAfterHide()
    {
    }

    // --------------- 아래부터 상점 정보
    void showGoldTab()
    {
        this.initGoldItems();
    }

    //상점 시작하기
    public static void OpenShop_GOLD()
    {
        SubPanelShop.GetInstace().ShowPanel();
    }

}
