/*
 * Drives a three-tab shop dialog: a bag tab, a tool tab filled from a server item-store reply, and
 * a gem tab filled from an in-app product list. Awake binds a fixed pool of twelve item slots and
 * five gem buttons once. SetShopData and SetMoneyData later fill those controls and open the
 * dialog through Show. m_type records the active tab: it lets the tab handlers skip repeat clicks
 * and picks the highlighted tab icon. A buy sub-dialog (m_buy) holds the chosen item, count and
 * unit price until BuyItemConfirm sends the purchase.
 */
using UnityEngine;
using FenvoBex;
using System.Collections.Generic;

public class DlgShop : MonoBehaviour
{
    GameObject money;
    GameObject shoping;
    /// <summary>
    /// Slot grid indexed [row, column], 4 rows by 3 columns, matching the team01–team04 parents and
    /// their item01–item03 children bound in Awake.
    /// </summary>
    ShopTeam[,] ItemUI;
    /// <summary>
    /// Tool-tab entries left after SetShopData drops those flagged m_IsShow == 1; entry j is drawn
    /// in slot [j / 3, j % 3].
    /// </summary>
    elItemStoreInfo[] m_itemStore;//宝石数据;
    UILabel m_tiliLabel;
    UILabel m_gemLabel;
    UILabel m_goldLabel;
    ShopBuy m_buy;
    /// <summary>
    /// Backgrounds of the bag, tool and gem tabs in that order; Show swaps their sprite names to
    /// mark the active tab.
    /// </summary>
    UISprite[] m_ToolSprite;
    UILabel LabelTiliTime;
    /// <summary>
    /// The click-hint effect and the hand are created only in GameScene and stay null elsewhere,
    /// which ShowDianjiEff and ClearDianjiEff check before use.
    /// </summary>
    GameObject DianjiEff;
    GameObject shou;

    ButtonMoney[] MoneyButton;
    /// <summary>
    /// 0 means no tab; Show(false) sets it when the dialog closes.
    /// </summary>
    public int m_type;// 1道具 2工具 3宝石
    void Awake()
    {
        m_tiliLabel = transform.Find("Panel/TopShop/Tili/ButtonTili01/Labeltili").GetComponent<UILabel>();
        LabelTiliTime = transform.Find("Panel/TopShop/Tili/ButtonTili01/Labeltime").GetComponent<UILabel>();
        m_goldLabel = transform.Find("Panel/TopShop/Money/ButtonMoney01/Label").GetComponent<UILabel>();
        m_gemLabel = transform.Find("Panel/TopShop/Baoshi/ButtonBaoshi01/Label").GetComponent<UILabel>();
        money = transform.Find("Panel/money").gameObject;
        shoping = transform.Find("Panel/panel/shopping").gameObject;
        GameObject ButtonClose = transform.Find("Panel/Button-close").gameObject;
        UIEventListener.Get(ButtonClose).onClick = ButtonNo;

        UIEventListener.Get(transform.Find("Panel/ToggleBag").gameObject).onClick = DoButtonBag;
        UIEventListener.Get(transform.Find("Panel/ToggleTool").gameObject).onClick = DoButtonTool;
        UIEventListener.Get(transform.Find("Panel/ToggleGem").gameObject).onClick = DoButtonGem;

        m_ToolSprite = new UISprite[3];
        m_ToolSprite[0] = transform.Find("Panel/ToggleBag/Background").GetComponent<UISprite>();
        m_ToolSprite[1] = transform.Find("Panel/ToggleTool/Background").GetComponent<UISprite>();
        m_ToolSprite[2] = transform.Find("Panel/ToggleGem/Background").GetComponent<UISprite>();

        //----宝石------
        MoneyButton = new ButtonMoney[5];
        // Gem buttons are found as Button01 to Button05; BuyGem parses that suffix back into a
        // product index.
        for (int i = 0; i < 5; i++)
        {
            string ItemUIName;
            ItemUIName = "Button0" + (i + 1);
            if (i > 9)
            {
                ItemUIName = "Button" + (i + 1);
            }
            MoneyButton[i].Init(money.transform.Find(ItemUIName).gameObject);

            UIEventListener.Get(MoneyButton[i].m_MainUI).onClick = BuyGem;
        }
        ItemUI = new ShopTeam[4, 3];

        // Names resolve to team01–team04 and item01–item03, so slot [k, j] is
        // team0(k+1)/item0(j+1); BuyItemClick reverses this mapping from the clicked names.
        for (int k = 0; k < 4; k++)
        {
            for (int j = 0; j < 3; j++)
            {
                string ItemUIName0;
                ItemUIName0 = "team" + (k + 1);
                if (k < 9)
                {
                    ItemUIName0 = "team0" + (k + 1);
                }
                GameObject ItemUI0 = shoping.transform.Find(ItemUIName0).gameObject;

                string ItemUIName;
                ItemUIName = "item0" + (j + 1);
                GameObject mainUI = ItemUI0.transform.Find(ItemUIName).gameObject;
                ItemUI[k, j].Init(mainUI);

                // All twelve slots share one handler, which tells them apart only by their own and
                // their parent's names.
                UIEventListener.Get(mainUI).onClick = BuyItemClick;
            }

        }
        m_buy.Init(transform.Find("dlgBuy").gameObject);
        UIEventListener.Get(m_buy.m_btnClose).onClick = BuyClose;
        UIEventListener.Get(m_buy.m_btnAdd).onClick = BuyAdd;
        UIEventListener.Get(m_buy.m_btnReduce).onClick = BuyReduce;
        UIEventListener.Get(m_buy.m_btnConfirm).onClick = BuyItemConfirm;
        // The effects are loaded and instantiated only in GameScene, then parked out of view until
        // a tool-store reply calls for them.
        if (Application.loadedLevelName == "GameScene")
        {
            GameObject DianjiEffTemp = (GameObject)Resources.Load("GamePrefab/yindao_dianji");
            DianjiEff = Instantiate(DianjiEffTemp, Vector3.zero, Quaternion.identity) as GameObject;
            DianjiEffTemp = (GameObject)Resources.Load("GamePrefab/shou");
            shou = Instantiate(DianjiEffTemp, Vector3.zero, Quaternion.identity) as GameObject;
            ClearDianjiEff();//先将其隐藏到场景之外
        }
        // The buy sub-dialog starts closed with no item and zero price.
        m_buy.Show(false, 0, 0);
    }

    /// <summary>
    /// Switches to the bag tab locally: it hides every item slot and the gem panel and reopens with
    /// the bag icon highlighted; no request is sent.
    /// </summary>
    void DoButtonBag(GameObject obj)
    {
        if (m_type == 1)
        {
            return;
        }
        for (int k = 0; k < 4; k++)
        {
            for (int j = 0; j < 3; j++)
            {
                ItemUI[k, j].Show(false);
            }
        }
        m_type = 1;
        money.SetActive(false);
        Show(true);
    }
    /// <summary>
    /// Leaves m_type and the view unchanged and only requests the item store, so the tab switches
    /// when SetShopData applies the reply. Offline, a no-network box is shown in GameScene or
    /// Mapscena and nothing is sent.
    /// </summary>
    void DoButtonTool(GameObject obj)
    {
        if (m_type == 2)
        {
            return;
        }
        if (!elNetManager.Instance.IsReachable())
        {
            if (Application.loadedLevelName == "GameScene")
            {
                GameObject.Find("Root").GetComponent<InGameManager>().dlgBox.Show(true, LanguageManager.noWifiText, null, null, true, true, 0);
            }
            else if (Application.loadedLevelName == "Mapscena")
            {
                GameObject.Find("Root").GetComponent<LevelSelectionScript>().dlgBox.Show(true, LanguageManager.noWifiText, null, null, true, true, 0);
            }
            return;
        }
        // 发送消息 获取道具
        Packet_Item_Store_CS packet = new Packet_Item_Store_CS();
        packet.m_guid = Player.Instance.GetGuid();
        elNetManager.Instance.Send(packet.PacketToByte(), false, true, false, false);
    }
    /// <summary>
    /// Marks the gem tab and redraws before the network check, so offline the dialog still moves to
    /// tab 3 with its slots hidden; online it requests the purchase list that SetMoneyData
    /// displays.
    /// </summary>
    public void DoButtonGem(GameObject obj)
    {
        if (m_type == 3)
        {
            return;
        }
        for (int k = 0; k < 4; k++)
        {
            for (int j = 0; j < 3; j++)
            {
                ItemUI[k, j].Show(false);
            }
        }
        m_type = 3;
        Show(true);
        if (!elNetManager.Instance.IsReachable())
        {
            if (Application.loadedLevelName == "GameScene")
            {
                GameObject.Find("Root").GetComponent<InGameManager>().dlgBox.Show(true, LanguageManager.noWifiText, null, null, true, true, 0);
            }
            else if (Application.loadedLevelName == "Mapscena")
            {
                GameObject.Find("Root").GetComponent<LevelSelectionScript>().dlgBox.Show(true, LanguageManager.noWifiText, null, null, true, true, 0);
            }
            return;
        }

        elNetManager.Instance.m_PacketHandler_Purchase.Packet_PurchaseListSend();
        // 发送消息 获取宝石
    }

    /// <summary>
    /// Awake has already bound every control, so the dialog can start hidden and be opened later
    /// through Show.
    /// </summary>
    void Start()
    {
        gameObject.SetActive(false);
    }

    //按下取消
    private void ButtonNo(GameObject button)
    {//取消
        if (SoundManager.soundOn)
            GameObject.Find("soundClick").audio.Play();
        Show(false);
    }
    void Update()
    {

    }
    public void UpdateGem()
    {
        m_gemLabel.text = Player.Instance.GetGem().ToString();
    }
    public void UpdateMoney()
    {
        m_goldLabel.text = Player.Instance.GetGold().ToString();
    }
    public void UpdateTili()
    {
        m_tiliLabel.text = Player.Instance.GetTili().ToString();
    }
    public void UpdateTiliTime(string tiliTime)
    {
        LabelTiliTime.text = tiliTime;
    }
    /// <summary>
    /// Each open refreshes the stamina, gem and gold labels and clears the stamina timer, even if
    /// the dialog is already visible; the open animations play only on the hidden-to-visible
    /// change.
    /// </summary>
    public void Show(bool show)
    {
        if (show)
        {
            UpdateTili();
            UpdateGem();
            UpdateMoney();
            UpdateTiliTime(string.Empty);
            // Defaults are the inactive icons and only the active tab gets its alternate: with
            // m_type 2 the sprites become a9, a7, a1.
            string toolIcon = "a6";
            string bagIcon = "a9";
            string gemIcon = "a1";
            if (m_type == 1)
            {
                bagIcon = "a10";
            }
            else if (m_type == 2)
            {
                toolIcon = "a7";
            }
            else if (m_type == 3)
            {
                gemIcon = "a2";
            }
            m_ToolSprite[0].spriteName = bagIcon;
            m_ToolSprite[1].spriteName = toolIcon;
            m_ToolSprite[2].spriteName = gemIcon;
            if (!IsShow())
            {
                gameObject.SetActive(show);
                transform.Find("Panel").animation.Play("chuangkou_xialuo");
                transform.Find("PanelBack").animation.Play("tanchuang_back");
            }
        }
        else if (IsShow())
        {
            // Resetting to 0 lets the next tab click pass the early-return checks in the tab
            // handlers.
            m_type = 0;
            transform.Find("Panel").animation.Play("chuangkou_xiaoshi");
            transform.Find("PanelBack").animation.Play("tanchuang_backguan");
            // The object is deactivated in the same call that starts the close animations.
            gameObject.SetActive(false);
        }
    }
    public bool IsShow()
    {
        return gameObject.activeSelf;
    }

    //----------------------------Android消息处理----------------------
    public void SetMoneyData(List<InAppProduct> _products)
    {
        m_type = 3;
        money.SetActive(true);
        shoping.SetActive(false);
        for (int i = 0; i < MoneyButton.Length; i++)
        {
            MoneyButton[i].Show(false);
        }

        int j = 0;
        foreach (var product in _products)
        {
            int productId = int.Parse(product.id);
            product.title = InAppPurchasesSystem.m_productInfo1[0];
            product.description = InAppPurchasesSystem.m_productInfo1[1];
            product.currencyCode = InAppPurchasesSystem.m_productInfo1[2];
            MoneyButton[j].SetData(product);
            MoneyButton[j].Show(true);
            ++j;
        }
        Show(true);
    }

    //设置道具数据
    public void SetShopData(System.Byte[] pData)
    {
        m_type = 2;
        Packet_Item_Store_SC PackShop = new Packet_Item_Store_SC();
        PackShop.ByteToPacket(pData);

        money.SetActive(false);
        shoping.SetActive(true);
        // Counts the kept entries: m_dataNum 5 with two entries flagged m_IsShow == 1 gives i = 3,
        // the length of m_itemStore.
        int i = PackShop.m_dataNum;
        for (int k = 0; k < PackShop.m_dataNum; k++)
        {
            if (PackShop.m_itemStore[k].m_IsShow == 1)
            {
                i -= 1;
            }
        }
        m_itemStore = new elItemStoreInfo[i];
        int n = 0;
        for (int k = 0; k < PackShop.m_dataNum; k++)
        {
            if (PackShop.m_itemStore[k].m_IsShow == 1)
            {
                continue;
            }
            m_itemStore[n++] = PackShop.m_itemStore[k];
        }
        // Every slot is hidden first, so slots that are not refilled stay hidden.
        for (int j = 0; j < 4; j++)
        {

            for (int k = 0; k < 3; k++)
            {
                ItemUI[j, k].Show(false);
            }
        }
        ClearDianjiEff();//先将其隐藏到场景之外
        // Fills slots row by row, three per row: entry j = 4 lands in row 1, column 1.
        for (int j = 0; j < i; j++)
        {
            int taget1 = j / 3;
            int taget2 = j % 3;
            ItemUI[taget1, taget2].Show(true);
            ItemUI[taget1, taget2].spriteItem.spriteName = Player.Instance.GetItemIcon((int)m_itemStore[j].m_itemId);
            ItemUI[taget1, taget2].UIName.text = LanguageManager.ItemName[m_itemStore[j].m_itemId];
            ItemUI[taget1, taget2].UINum.text = m_itemStore[j].m_stackCount.ToString();
            ItemUI[taget1, taget2].itemCount = (uint)m_itemStore[j].m_stackCount;
            ItemUI[taget1, taget2].UIdazhe.SetActive(m_itemStore[j].m_state == eItemStore_State.TimeLimited);
            ItemUI[taget1, taget2].UIzhekou.SetActive(m_itemStore[j].m_state == eItemStore_State.TimeLimited);
            ItemUI[taget1, taget2].UIhot.SetActive(m_itemStore[j].m_state == eItemStore_State.Hot);
            ItemUI[taget1, taget2].UIJiage2.text = m_itemStore[j].m_saleValue.ToString();
            ItemUI[taget1, taget2].itemid = (int)m_itemStore[j].m_itemId;
            // The click hint is attached to the slot of item 18 only in GameScene while
            // InGameManager.endOfGame is set.
            if (ItemUI[taget1, taget2].itemid == 18 && Application.loadedLevelName == "GameScene" && InGameManager.endOfGame)
            {
                ShowDianjiEff(ItemUI[taget1, taget2].mainUI);
            }
            // A time-limited entry is priced at m_saleValue, shows m_expendType in UIJiage2 and
            // displays its limit marker and end time. Other entries are priced at m_expendValue,
            // with UIJiage2 cleared and no limit marker.
            if (m_itemStore[j].m_state == eItemStore_State.TimeLimited)
            {
                ItemUI[taget1, taget2].money = (uint)m_itemStore[j].m_saleValue;
                ItemUI[taget1, taget2].UIJiage2.text = m_itemStore[j].m_expendType.ToString();
                ItemUI[taget1, taget2].UIJiage1.text = m_itemStore[j].m_saleValue.ToString();
                ItemUI[taget1, taget2].xiangou.SetActive(true);
                ItemUI[taget1, taget2].UITime.text = m_itemStore[j].m_endTime.ToString();
            }
            else
            {
                ItemUI[taget1, taget2].money = (uint)m_itemStore[j].m_expendValue;
                ItemUI[taget1, taget2].UIJiage2.text = string.Empty;
                ItemUI[taget1, taget2].UIJiage1.text = m_itemStore[j].m_expendValue.ToString();
                ItemUI[taget1, taget2].xiangou.SetActive(false);
            }
        }
        Show(true);
    }

    /// <summary>
    /// Parents both hint objects to the given slot at its origin and unit scale so they move with
    /// that slot; a hint object that was never created is skipped.
    /// </summary>
    void ShowDianjiEff(GameObject obj)
    {
        if (DianjiEff)
        {
            DianjiEff.transform.parent = obj.transform;
            DianjiEff.transform.localPosition = Vector3.zero;
            DianjiEff.transform.localScale = Vector3.one;
        }
        if (shou)
        {
            shou.transform.parent = obj.transform;
            shou.transform.localPosition = Vector3.zero;
            shou.transform.localScale = Vector3.one;
        }
    }
    /// <summary>
    /// Parents the hint objects back under the dialog at a local offset of 10000 on every axis,
    /// keeping them out of view while still existing.
    /// </summary>
    void ClearDianjiEff()
    {
        if (DianjiEff)
        {
            DianjiEff.transform.parent = this.transform;
            DianjiEff.transform.localPosition = new Vector3(10000, 10000, 10000);
            DianjiEff.transform.localScale = Vector3.one;
        }
        if (shou)
        {
            shou.transform.parent = this.transform;
            shou.transform.localPosition = new Vector3(10000, 10000, 10000);
            shou.transform.localScale = Vector3.one;
        }
    }
    //购买宝石
    void BuyGem(GameObject button)
    {
        // For "Button03", Remove(0, 6) leaves "03", parsed as 3, checked against
        // MoneyButton.Length (5) and cast to InAppPurchase.
        if (button.name.Contains("Button"))
        {
            int idex = int.Parse(button.name.Remove(0, 6));
            if (idex > MoneyButton.Length)
            {
                return;
            }
            InAppPurchasesSystem_Android.Instance.PurchaseProduct((InAppPurchasesSystem_Android.InAppPurchase)idex);
        }
    }

    //----------购买---------------------
    void BuyItemClick(GameObject button)
    {
        if (button.name.Contains("item") && button.transform.parent.name.Contains("team"))
        {
            // For item "item02" under "team03", i = 2 − 1 = 1 and j = 3 − 1 = 2, so slot [2, 1]
            // supplies the item id and unit price.
            int i = int.Parse(button.name.Remove(0, 4)) - 1;
            int j = int.Parse(button.transform.parent.name.Remove(0, 4)) - 1;
            // Indices past the 4-by-3 grid are ignored.
            if (j >= ItemUI.GetLength(0) || i >= ItemUI.GetLength(1))
            {
                return;
            }
            m_buy.Show(true, ItemUI[j, i].itemid, ItemUI[j, i].money);
        }
    }
    /// <summary>
    /// Total cost is m_ItemCount × m_ItemOneMoney against the player's gems: 3 × 20 = 60 against 50
    /// gems opens the scene's no-gem box and sends nothing. A zero count also sends nothing, and
    /// the sub-dialog closes in every case.
    /// </summary>
    void BuyItemConfirm(GameObject button)
    {
        if (m_buy.m_ItemCount > 0)
        {
            if (m_buy.m_ItemCount * m_buy.m_ItemOneMoney > Player.Instance.GetGem())
            {
                if (Application.loadedLevelName == "Mapscena")
                {
                    GameObject.Find("Root").GetComponent<LevelSelectionScript>().NoGemBox();
                }
                else if (Application.loadedLevelName == "GameScene")
                {
                    GameObject.Find("Root").GetComponent<InGameManager>().NoGemBox();
                }
            }
            else
            {
                Packet_Item_Store_CS pBuyItem = new Packet_Item_Store_CS();
                pBuyItem.m_guid = Player.Instance.GetGuid();
                // Unlike the store request in DoButtonTool, this packet sets type 1 with the item
                // id and count, both narrowed to byte.
                pBuyItem.m_type = 1;
                pBuyItem.m_itemId = (byte)m_buy.m_ItemId;
                pBuyItem.m_itemNum = (byte)m_buy.m_ItemCount;
                elNetManager.Instance.Send(pBuyItem.PacketToByte(), false, true, false, false);
                // Records the item id, current tab, count, total cost, a "宝石" currency label and
                // the current level through DCItem.buy.
                DCItem.buy(m_buy.m_ItemId.ToString(), m_type.ToString(), m_buy.m_ItemCount, m_buy.m_ItemCount * m_buy.m_ItemOneMoney, "宝石", InGameManager.LoadLevel.ToString());
            }
        }
        m_buy.Show(false, 0, 0);
    }
    void BuyAdd(GameObject button)
    {
        m_buy.AddItemCount(1);
    }
    void BuyReduce(GameObject button)
    {
        m_buy.AddItemCount(-1);
    }
    void BuyClose(GameObject button)
    {
        m_buy.Show(false, 0, 0);
    }

    void OnDestroy()
    {
    }

    private void OnPurchaseFail(string id)
    {
        // Any scene other than GameScene falls back to the LevelSelectionScript dialog box.
        DlgBox box = Application.loadedLevelName == "GameScene" ? GameObject.Find("Root").GetComponent<InGameManager>().dlgBox : GameObject.Find("Root").GetComponent<LevelSelectionScript>().dlgBox;
        box.Show(true, LanguageManager.BuyFail, null, null, false, false, 2);
    }

    private void OnPurchaseSuccess(string id)
    {
    }
}
