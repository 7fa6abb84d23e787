/*
 * Runs an exchange dialog where the player spends held items on listed offers. Awake binds each
 * numbered slot widget to a ChangeObj and its exchange button. SetData decodes an item-store
 * packet, files each offer with m_IsShow equal to 2 into a twelve-entry table indexed by expend
 * type, and fills the matching slots. UpdateData and UpdateHave refresh the have/need counts and
 * the prompt badge from the player's current counts. A slot click checks the count again before
 * sending an apply packet, and UpdateData needs SetData to have built the table first.
 */
using UnityEngine;
using System.Collections.Generic;

public class DlgExchange : MonoBehaviour
{
    /// <summary>
    /// Number of slot widgets, and the upper bound on valid slot indices used by the click handler
    /// and both refresh loops.
    /// </summary>
    public int ChangeObjCount;
    ChangeObj[] m_ChangeObj;
    Animation Panel;
    Animation PanelBack;
    /// <summary>
    /// Offer table indexed by slot, built by SetData; entries stay null where no offer landed.
    /// </summary>
    FenvoBex.elItemStoreInfo[] m_itemStore;
	GameObject ex_prompt;
    void Awake()
    {
        UIEventListener.Get(transform.Find("Panel/Button-close").gameObject).onClick = DoButtonClose;
	    ex_prompt = GameObject.Find("ButtonExchange/Sprite_exPrompt");
        Panel = transform.Find("Panel").animation;
        PanelBack = transform.Find("PanelBack").animation;

        m_ChangeObj = new ChangeObj[ChangeObjCount];
        string ItemChangeName = string.Empty;
        for (int i = 0; i < ChangeObjCount; i++)
        {
            // The "00" format pads the number, so i = 0 finds obj_exchange01 and i = 9 finds
            // obj_exchange10.
            ItemChangeName = "Panel/obj_exchange" + (i + 1).ToString("00");
            // ChangeObj is a struct, so Init must be called through the array element; calling it
            // on a local copy would leave the stored slot unfilled.
            m_ChangeObj[i].Init(transform.Find(ItemChangeName).gameObject);
            UIEventListener.Get(m_ChangeObj[i].m_Exchange).onClick = DoButtonExchange;
        }
    }
	
    void Start()
    {
        for (int i = 0; i < ChangeObjCount; i++)
        {
            m_ChangeObj[i].Show(false);
        }
		
		// The badge and its parent's animation start off until UpdateHave finds an affordable
		// offer.
		ex_prompt.SetActive(false);
		ex_prompt.transform.parent.animation.enabled = false;
		
        gameObject.SetActive(false);
    }

    void DoButtonClose(GameObject obj)
    {
        Show(false);
    }

    void DoButtonExchange(GameObject obj)
    {
        // The clicked button's parent is the slot object; dropping the 12-character "obj_exchange"
        // prefix leaves its number, so "obj_exchange03" gives 3 - 1 = slot 2.
        int sCount = int.Parse(obj.transform.parent.transform.name.Remove(0, 12)) - 1;
        if (sCount < 0 || sCount >= ChangeObjCount)
            return;

        if (Player.Instance.GetItemCount(m_itemStore[sCount].m_expendType) < m_itemStore[sCount].m_expendValue)
        {
            // The shortage message is only shown in the Mapscena level; elsewhere a short click
            // simply does nothing.
            if (Application.loadedLevelName == "Mapscena")
            {
                LevelSelectionScript script = GameObject.Find("Root").GetComponent<LevelSelectionScript>();
                script.dlgBox.Show(true, LanguageManager.lackitem, null, null, true, false, 0);
            }
            return;
        }

        FenvoBex.Packet_ApplyVoucher_CS send = new FenvoBex.Packet_ApplyVoucher_CS();
        send.m_guid = Player.Instance.GetGuid();
        send.m_elementType = m_itemStore[sCount].m_expendType;
        send.m_elementNum = m_itemStore[sCount].m_expendValue;
        send.m_itemType = m_itemStore[sCount].m_itemId;
        // The stack count is narrowed to ushort for the packet field.
        send.m_itemNum = (ushort)m_itemStore[sCount].m_stackCount;
        elNetManager.Instance.Send(send.PacketToByte(),false,false,false,false);
    }

    public void SetData(byte[] pData)
    {
        FenvoBex.Packet_Item_Store_SC rec = new FenvoBex.Packet_Item_Store_SC();
        rec.ByteToPacket(pData);
        // Size counts only offers with m_IsShow equal to 2.
        int Size = rec.m_dataNum;
        for (int i = 0; i < rec.m_dataNum; i++)
        {
            if (rec.m_itemStore[i].m_IsShow != 2)
            {
                Size--;
            }
        }
        // The table is always twelve entries, whatever ChangeObjCount or the packet's offer count
        // is.
        m_itemStore = new FenvoBex.elItemStoreInfo[12];
        for (int i = 0; i < rec.m_dataNum; i++)
        {
            if (rec.m_itemStore[i].m_IsShow != 2)
                continue;
            // The expend type minus 20 picks the slot, so type 23 goes to slot 3; types below 20
            // or above 31 are dropped, and a later offer with the same type overwrites an earlier
            // one.
            int sCount = (int)(rec.m_itemStore[i].m_expendType - 20);
            if (sCount >= 0 && sCount < 12)
            {
                m_itemStore[sCount] = rec.m_itemStore[i];
            }
        }

        // All slots are hidden first so slots left over from an earlier packet do not stay
        // visible.
        for (int i = 0; i < ChangeObjCount; i++)
        {
            m_ChangeObj[i].Show(false);
        }

        // Each slot shows the offer placed at its index, so gaps in the expend types leave gaps.
        for (int i = 0; i < ChangeObjCount && i < m_itemStore.Length; i++)
        {
            if (m_itemStore[i] != null)
                m_ChangeObj[i].SetData(m_itemStore[i]);
        }

        UpdateHave();
    }

    /// <summary>
    /// Shows the prompt badge and starts its animation if at least one offer is affordable now,
    /// stopping at the first one found; with none it stays hidden.
    /// </summary>
    public void UpdateHave()
    {
		if(ex_prompt == null || m_itemStore == null)
			return;
		
		ex_prompt.SetActive(false);
		ex_prompt.transform.parent.animation.enabled = false;
		
        for(int i = 0; i < m_itemStore.Length; i++)
        {
            if (m_itemStore[i] != null && Player.Instance.GetItemCount(m_itemStore[i].m_expendType) >= m_itemStore[i].m_expendValue)
            {
		        ex_prompt.SetActive(true);
				ex_prompt.transform.parent.animation.enabled = true;
                return;
            }
        }
    }

    /// <summary>
    /// Refreshes counts and button states for slots that already hold an offer, without changing
    /// icons or rewards.
    /// </summary>
    public void UpdateData()
    {
        for (int i = 0; i < m_ChangeObj.Length; i++)
        {
            if(i >= m_itemStore.Length)
                break;

            if (m_itemStore[i] != null)
                m_ChangeObj[i].UpdateData(m_itemStore[i]);
        }
        UpdateHave();
    }

    /// <summary>
    /// Acts only when the visible state actually changes, so repeated calls do not replay the open
    /// or close animations.
    /// </summary>
    public void Show(bool show)
    {
        if (show)
        {
            if (!IsShow())
            {
                gameObject.SetActive(show);
                transform.Find("Panel").animation.Play("chuangkou_xialuo");
                transform.Find("PanelBack").animation.Play("tanchuang_back");
            }
        }
        else
        {
            if (IsShow())
            {
                transform.Find("Panel").animation.Play("chuangkou_xiaoshi");
                transform.Find("PanelBack").animation.Play("tanchuang_backguan");
                gameObject.SetActive(false);
            }
        }
    }

    public bool IsShow()
    {
        return gameObject.activeSelf;
    }
    

    // Update is called once per frame
    void Update()
    {

    }
}

struct ChangeObj
{
    GameObject m_MainUI;

    UISprite FragmentSprite;
    UILabel m_Numlabel;
    UILabel m_AwardLabel;
    
    GameObject buttonSprite1;
    GameObject buttonSprite2;

    public GameObject m_Exchange;

    public void Init(GameObject MainUI)
    {
        // With no widget the fields stay null; Show then does nothing, and SetData would fail on
        // the null sprite.
        if (!MainUI)
            return;

        m_MainUI = MainUI;

        FragmentSprite = m_MainUI.transform.Find("obj_award/icon").GetComponent<UISprite>();
        m_Numlabel = m_MainUI.transform.Find("Label").GetComponent<UILabel>();
        m_AwardLabel = m_MainUI.transform.Find("obj_award/Label").GetComponent<UILabel>();
        m_Exchange = m_MainUI.transform.Find("Button_exchange").gameObject;
        buttonSprite1 = m_MainUI.transform.Find("Button_exchange/Background01").gameObject;
        buttonSprite2 = m_MainUI.transform.Find("Button_exchange/Background02").gameObject;
    }

    public void SetData(FenvoBex.elItemStoreInfo data)
    {
        FragmentSprite.spriteName = Player.Instance.GetItemIcon(data.m_itemId);
        m_AwardLabel.text = LanguageManager.awardtext + data.m_stackCount.ToString();
        UpdateData(data);

        Show(true);
    }
    public void UpdateData(FenvoBex.elItemStoreInfo data)
    {
        // The label reads held/needed, for example 5/10 when the player has 5 and the offer costs
        // 10.
        m_Numlabel.text = Player.Instance.GetItemCount(data.m_expendType).ToString() + "/" + data.m_expendValue.ToString();
        // Background02 is shown when the player can afford the offer and Background01 when they
        // cannot.
        if (Player.Instance.GetItemCount(data.m_expendType) >= data.m_expendValue)
        {
            if (buttonSprite1)
            {
                buttonSprite1.SetActive(false);
            }
            if (buttonSprite2)
            {
                buttonSprite2.SetActive(true);
            }
        }
        else
        {
            if (buttonSprite1)
            {
                buttonSprite1.SetActive(true);
            }
            if (buttonSprite2)
            {
                buttonSprite2.SetActive(false);
            }
        }
    }

    public void Show(bool show)
    {
        if (m_MainUI)
        {
            m_MainUI.SetActive(show);
        }
    }
}
