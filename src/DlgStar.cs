/*
 * Shows the star-reward dialog for the first reward tier whose StartsPrize config lookup fails,
 * with that tier's item, count and the player's total stars. SetData runs on each open: it picks
 * the tier and switches the claim button between its active (jihuo) and greyed (huihua) states,
 * along with the prompt on ButtonStar. DoButtonLingqu then sends a claim for the chosen tier's
 * star count.
 */
using UnityEngine;
using FenvoBex;

public class DlgStar : MonoBehaviour
{
    UILabel Labeltitle;
    UISprite ItemIcon;
    UILabel ItemNum;
    UILabel itemname, starcount;
    GameObject Panel;
    GameObject PanelBack;

    uint m_ItemId; //物品ID
    uint m_ItemCount; //物品数量
    /// <summary>
    /// Star threshold of the shown tier; DoButtonLingqu sends it as the claim value.
    /// </summary>
    uint m_Starts; //需要的星数
    GameObject jihuo, huihua;
    GameObject ex_prompt;

    void Awake()
    {
        m_ItemId = 0;
        m_ItemCount = 0;
        m_Starts = 0;
        Panel = transform.Find("Panel").gameObject;
        PanelBack = transform.Find("PanelBack").gameObject;

        Labeltitle = transform.Find("Panel/Labeltitle").GetComponent<UILabel>();
        ItemIcon = transform.Find("Panel/item/itemicon").GetComponent<UISprite>();
        ItemNum = transform.Find("Panel/item/itemcount").GetComponent<UILabel>();
        itemname = transform.Find("Panel/item/itemname/").GetComponent<UILabel>();
        starcount = transform.Find("Panel/Star/starcount").GetComponent<UILabel>();

        // Found by a global path outside this dialog and possibly null, so every use is guarded.
        ex_prompt = GameObject.Find("ButtonStar/Sprite_exPrompt");

        GameObject button = transform.Find("Panel/Button-lingqu").gameObject;
        UIEventListener.Get(button).onClick = DoButtonLingqu;
        jihuo = button.transform.Find("jihuo").gameObject;
        huihua = button.transform.Find("huihua").gameObject;

        button = transform.Find("Panel/Button-close").gameObject;
        UIEventListener.Get(button).onClick = DoButtonClose;
    }

    void Start()
    {
        gameObject.SetActive(false);
    }

    //领取按钮
    void DoButtonLingqu(GameObject obj)
    {
        // The greyed state blocks claiming; offline the click returns without any message.
        if (huihua && huihua.activeSelf)
        {
            return;
        }
        if (!elNetManager.Instance.IsReachable())
        {
            return;
        }
        // 发送星星领取消息
        elNetManager.Instance.m_PacketHandler_Purchase.Packet_ApplyVouStartPriseSend((int)m_Starts);
    }

    void DoButtonClose(GameObject obj)
    {
        Show(false);
    }

    public void SetData()
    {
        // Tiers are scanned in array order and those whose key lookup succeeds are skipped: with
        // thresholds 10 and 20 and "StartsPrize10" found, the 20-star tier is shown.
        for (int i = 0; i < elSingleton<DataBaseManager>.Instance.StartsPrise.Length; ++i)
        {
            int j = 1;
            string n_StartsPrize = "StartsPrize" + elSingleton<DataBaseManager>.Instance.StartsPrise[i];
            if (elGameConfig.Get(n_StartsPrize, ref j))
            {
                continue;
            }
            // StartsPrise, StartsPriseItem and StartsPriseCount are parallel arrays read at the
            // same index.
            m_Starts = (uint)elSingleton<DataBaseManager>.Instance.StartsPrise[i];
            m_ItemId = (uint)elSingleton<DataBaseManager>.Instance.StartsPriseItem[i];
            m_ItemCount = (uint)elSingleton<DataBaseManager>.Instance.StartsPriseCount[i];
            Labeltitle.text = LanguageManager.Startittle.Replace("#", m_Starts.ToString());
            starcount.text = LanguageManager.Startnum.Replace("#", LevelSelectionScript.totalStars.ToString());
            ItemIcon.spriteName = Player.Instance.GetItemIcon((int)m_ItemId);
            ItemNum.text = m_ItemCount.ToString();
            itemname.text = LanguageManager.ItemName[m_ItemId];
            if (jihuo)
            {
                jihuo.SetActive(true);
            }
            if (huihua)
            {
                huihua.SetActive(false);
            }
            if (ex_prompt)
            {
                ex_prompt.SetActive(true);
                ex_prompt.transform.parent.animation.enabled = true;
            }
            // Below the threshold, the claim button is greyed and the prompt is hidden: with 15
            // total stars against 20, huihua shows and claiming is blocked.
            if (LevelSelectionScript.totalStars < elSingleton<DataBaseManager>.Instance.StartsPrise[i])
            {
                if (jihuo)
                {
                    jihuo.SetActive(false);
                }
                if (huihua)
                {
                    huihua.SetActive(true);
                }
                if (ex_prompt)
                {
                    ex_prompt.SetActive(false);
                    ex_prompt.transform.parent.animation.enabled = false;
                }
            }
            // Only the first eligible tier is shown; if every tier is skipped, the fields keep
            // their earlier values.
            break;
        }
    }

    public void Show(bool show)
    {
        if (show)
        {
            SetData();
            if (!IsShow())
            {
                gameObject.SetActive(show);
                Panel.animation.Play("tanchuang");
                PanelBack.animation.Play("tanchuang_back");
            }
        }
        else if (IsShow())
        {
            Panel.animation.Play("tanchuang_guanbi");
            PanelBack.animation.Play("tanchuang_backguan");
            gameObject.SetActive(false);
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
