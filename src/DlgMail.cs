/*
 * Builds a mail dialog in which a MonoBehaviour wraps each list row object in a MailUI struct and
 * wires the rows' receive buttons, a receive-all button and a close button. SetData decodes a
 * mail-list packet, hides every row, then fills and shows rows up to the packet's count. That
 * count is kept so the all-mail requests can gather ids from the filled rows into one network
 * packet. Single rows send a one-id receive or delete packet. LoseItem is a separate struct that
 * binds an item icon and count to one object.
 */
using UnityEngine;
using FenvoBex;

public struct LoseItem
{
	public GameObject m_MainUI;
	public UISprite m_qipao;
	public UISprite m_Item;
	public UILabel m_Num;
	
	public StrItem m_data; 
	
	public void Init (GameObject obj)  
	{  
		// Unity's bool conversion treats a null or destroyed object as false, so the fields stay
		// unset in that case.
		if (false == obj)  
		{  
			return;  
		}  
		
		m_MainUI = obj;  
		m_qipao = m_MainUI.transform.Find("Sprite-qipao").GetComponent<UISprite>();  
		m_Item = m_MainUI.transform.Find("Sprite-item0").GetComponent<UISprite>();  
		m_Num = m_MainUI.transform.Find("Label-num0").GetComponent<UILabel>();  
	}
	
	public void SetItem(StrItem item)   
	{   
		m_data = item; 
		
		// A zero count still stores the item but leaves the icon, count and visibility as they
		// were.
		if(item.ItemCount ==0)
			return;
		m_Item.spriteName = elSingleton< Player >.Instance.GetItemIcon(item.ItemId);   
		m_Num.text = item.ItemCount.ToString();   
		Show(true);   
	}   
	
	public void Reset()   
	{   
		m_Item.spriteName = string.Empty;   
		m_Num.text = string.Empty;   
		
		m_data.Reset();   
		
		Show(false);   
	}  
	
	public void Show(bool show)   
	{   
		if (show == false)  
		{   
			m_Item.spriteName = string.Empty;   
			m_Num.text = string.Empty;   
			
			m_data.Reset();   
		}   
		
		if(null != m_MainUI)  
		{  
			m_MainUI.SetActive(show);  
		}  
	}  
}

public class DlgMail : MonoBehaviour {
	
	/// <summary>
	/// Must equal the number of box children under the grid, since Awake looks up every index by
	/// name.
	/// </summary>
	public int UICount;
	MailUI[] m_UIControl;
	
	 int MailCount = 0;
	// Use this for initialization
	void Awake () 
	{
		
		m_UIControl = new MailUI[UICount];
		for(int i=0; i<UICount; ++i)
		{		
			// Worked names: i=0 gives box01, i=8 gives box09, i=9 switches to box10 with no zero
			// padding.
			string str = "Panel/GameObject/List/Grid/box0"+(i+1);
			if(i>=9)
			{
				str = "Panel/GameObject/List/Grid/box"+(i+1);
			}
			// Indexing the array element calls Init on the stored struct itself, so the found
			// components persist.
			m_UIControl[i].Init(transform.Find(str).gameObject);
			UIEventListener.Get(m_UIControl[i].m_jieshou).onClick = DoReceive;
		}
		
		UIEventListener.Get(transform.Find("Panel/GameObject/Button-JieShou").gameObject).onClick = RecieveAll;

		UIEventListener.Get(transform.Find("Panel/Button-close").gameObject).onClick = ButtonNo;
	}
	
	void Start()
	{
		for(int i=0; i<UICount; ++i)
		{
			m_UIControl[i].Show(false);
		}
		// Runs after every row is hidden, so the dialog starts inactive until Show(true).
		this.gameObject.SetActive(false);
	}
	
	void ButtonNo(GameObject button)
	{
		if(SoundManager.soundOn)
		{
			GameObject.Find("soundClick").audio.Play();
		}
		
		Show(false);
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	void DoReceive(GameObject obj)
	{
		string _name = obj.transform.parent.transform.name;
		// The button's parent is the box, so dropping the first three characters turns "box01"
		// into 1 and "box10" into 10, both one-based.
		int _index = int.Parse(_name.Remove(0,3));
		
		m_UIControl[_index-1].Receive();
	}
	
	void DoDelete(GameObject obj)
	{
		string _name = obj.transform.parent.transform.name;
		int _index = int.Parse(_name.Remove(0,3));
		
		m_UIControl[_index-1].Delete();
	}
	
	public void Show(bool show)
	{
		if (show == true)
		{
			if (false == IsShow())
			{
				this.gameObject.SetActive(show);
				// The object is activated first because the animations cannot play while it is
				// inactive.
				transform.Find("Panel").animation.Play("chuangkou_xialuo");
				transform.Find("PanelBack").animation.Play("tanchuang_back");
			}
		}
		else
		{
			if(IsShow())
			{
				transform.Find("Panel").animation.Play("chuangkou_xiaoshi");
				transform.Find("PanelBack").animation.Play("tanchuang_backguan");
				// The closing animations are started, but the object is deactivated in the same
				// call.
				gameObject.SetActive(false);
			}
		}
	}
	
	public bool IsShow()
	{
		return this.gameObject.activeSelf;
	}
	
	public  void SetData(byte[] pData)
	{
		Packet_Mail_List_SC packet = new Packet_Mail_List_SC();
		packet.ByteToPacket(pData);
		
		// Kept for RecieveAll and DeleteAll, which read ids only from rows below this count.
		MailCount = packet.m_count;
		
		
		for(int i=0; i<UICount; ++i)
		{
			m_UIControl[i].Show(false);
		}
		
		for(int i=0; i<UICount; ++i)
		{
			if(i >= packet.m_count)
				continue;
				
			// Show runs before SetInfo, and rows at or past the packet count stay hidden from the
			// loop above.
			m_UIControl[i].Show(true);
			m_UIControl[i].SetInfo(packet.m_mailList[i]);
		}
	}
	
	public void RecieveAll(GameObject obj)
	{
		ushort[] id = new ushort[MailCount];
		// The loop stops at whichever of UICount and MailCount is smaller; with MailCount 3, rows
		// 0 to 2 supply the ids.
		for(int i=0;i<UICount;i++)
		{
			if(i>= MailCount)
				break;
			id[i] = m_UIControl[i].GetMailId();
		}
		Packet_Mail_Receive_CS packet = new Packet_Mail_Receive_CS ();
		packet.m_guid = elSingleton< Player >.Instance.GetGuid();
		packet.m_mailNum = (byte)id.Length;
		System.Array.Copy( id, packet.m_mailId, id.Length );
		elSingleton< elNetManager >.Instance.Send(packet.PacketToByte(), false, true, false, false); 
	}
	
	public void DeleteAll(GameObject obj)
	{
		ushort[] id = new ushort[MailCount];
		for(int i=0;i<UICount;i++)
		{
			if(i>= MailCount)
				break;
			id[i] = m_UIControl[i].GetMailId();
		}
		
		Packet_Mail_Del_CS packet = new Packet_Mail_Del_CS ();
		packet.m_guid = elSingleton< Player >.Instance.GetGuid();
		packet.m_mailNum = (byte)id.Length;
		System.Array.Copy( id, packet.m_mailId, id.Length );
		elSingleton< elNetManager >.Instance.Send(packet.PacketToByte(), false, true, false, false); 
	}
	
}

struct MailUI
{
	//外部
	private GameObject m_MainUI;
	private UISprite m_touxiang;
	public GameObject m_jieshou;
	private GameObject m_SpriteJieshou;
	private GameObject m_SpriteShanchu;
	private GameObject ex_pramote;
	private UILabel m_text;
	private UILabel m_number;
	private UILabel m_Time;
	
	FenvoBex.elMailInfo m_Info;
		
	public void Init(GameObject obj)
	{
		if(obj == false)
		{
			return;
		}
		
		m_MainUI = obj;
		m_touxiang = m_MainUI.transform.Find("touxiang").GetComponent<UISprite>();
		m_jieshou = m_MainUI.transform.Find("Button-jieshou").gameObject;
		m_SpriteJieshou = m_jieshou.transform.Find("jieshou").gameObject;
		m_SpriteShanchu = m_jieshou.transform.Find("shanchu").gameObject;
		m_text = m_MainUI.transform.Find("Label").GetComponent<UILabel>();
		m_number = m_MainUI.transform.Find("LabelCount").GetComponent<UILabel>();
		m_Time = m_MainUI.transform.Find("LabelTime").GetComponent<UILabel>();
		
		// This is found by a global path, so every row shares one prompt object. After SetData,
		// the prompt ends up visible only if the packet has at least one mail.
		ex_pramote = GameObject.Find("ButtonMail/Sprite_exPrompt");
	}

	
	public void Show(bool show)
	{
		ex_pramote.SetActive(show);
		m_MainUI.SetActive(show);
	}
	
	public ushort GetMailId()
	{
		return m_Info.m_id;
	}
	
	public void SetInfo(FenvoBex.elMailInfo info)
	{
		m_Info = info;
		// Several attachments or none show no icon or count; otherwise the single attachment is
		// shown.
		if(m_Info.m_attachCount!=1)//多个item
		{
			m_touxiang.spriteName = string.Empty;
			m_number.text = string.Empty;
		}
		else
		{
			m_touxiang.spriteName = elSingleton< Player >.Instance.GetItemIcon(m_Info.m_attachId[0]);
			m_number.text = m_Info.m_attachNum[0].ToString();
		}

		// Receive icon when attachments remain, otherwise the delete icon.
		if(m_Info.m_attachCount>0)//有附件未领取
		{
			m_SpriteJieshou.SetActive(true);
			m_SpriteShanchu.SetActive(false);
		}
		else//已领取
		{
			m_SpriteJieshou.SetActive(false);
			m_SpriteShanchu.SetActive(true);
		}
		// The sender's char array becomes the start of the text, followed by the SendMail phrase.
		string name = new string(m_Info.m_sender);
		string stri=name+LanguageManager.SendMail;

		//目前只是发送物品，只显示这个物品信息就可以了
		if(m_Info.m_attachId.Length>0&&LanguageManager.ItemName.Length>m_Info.m_attachId[0])
			stri+=LanguageManager.ItemName[m_Info.m_attachId[0]]; 
		m_text.text =stri;

		//邮件剩余时间
		 ulong second = m_Info.m_expire_time%60;
		 ulong minute = m_Info.m_expire_time/60;
		 ulong hour = (minute/60)%24;
		 minute = (minute/60);
		 ulong day = minute/24;
 		string time=string.Empty;

		 if(day>0)
		{
			time=day+LanguageManager.tian;
		}
		else
		{
			time=hour+LanguageManager.shi;
		}
		m_Time.text=time as string;
	}
	
	public void Delete()
	{
		// Builds a one-element id array so the same copy into the packet's id field works as in
		// DeleteAll.
		ushort[] id = new ushort[1];
		id[0] = m_Info.m_id;
		Packet_Mail_Del_CS packet = new Packet_Mail_Del_CS ();
		packet.m_guid = elSingleton< Player >.Instance.GetGuid();
		packet.m_mailNum = 1;
		System.Array.Copy( id, packet.m_mailId, id.Length );
		elSingleton< elNetManager >.Instance.Send(packet.PacketToByte(), false, true, false, false); 
	}
	
	public void Receive()
	{
		ushort[] id = new ushort[1];
		id[0] = m_Info.m_id;
		Packet_Mail_Receive_CS packet = new Packet_Mail_Receive_CS ();
		packet.m_guid = elSingleton< Player >.Instance.GetGuid();
		packet.m_mailNum = 1;
		System.Array.Copy( id, packet.m_mailId, id.Length );
		elSingleton< elNetManager >.Instance.Send(packet.PacketToByte(), false, true, false, false); 

	}
}
