/*
 * Keeps one player's profile, currencies and item stocks in memory and mirrors each change into
 * elGameConfig under string keys, reloading them in Init. The m_Item array is the single store for
 * held counts, with fixed slots read by the gem, gold, tili and skill methods, while temporary and
 * buff counts stay in memory only. Changes to gems, gold, tili and items refresh the Root object's
 * LevelSelectionScript or InGameManager, depending on the loaded scene, and many also send sync
 * packets when the network is reachable. Init allocates the item arrays, so it must run before the
 * item accessors. CheckTime then starts a new day when needed, resetting play counts, rerolling
 * destiny values and refilling tickets.
 */
using System;
using UnityEngine;

public class Player : elSingleton<Player>
{

	private ulong m_Guid;

	private string m_Name;

	public string[] PropItemName;

	private PropToolsEnum[] m_selectItem;

	/// <summary>
	/// Slot 9 holds gold, 10 gems, 11 tili and 19 the skill item; AddItemCount caps slots 20 to 31
	/// at 999. Each slot is persisted as "PropTools" plus its index.
	/// </summary>
	private uint[] m_Item;

	/// <summary>
	/// Per-session counts that are never written to elGameConfig; ClearTempItem zeroes them.
	/// </summary>
	private int[] m_TempItem;

	/// <summary>
	/// Memory-only counts like m_TempItem; ClearBuffItem zeroes them.
	/// </summary>
	private int[] m_BuffItem;

	public int[] m_UseItemCount;

	public int m_constellation;

	public byte m_FriendConstella;

	private int m_loginRewardCount;

	private int m_vip;

	public LoadingEnum LoadingState;

	private DateTime LastLoginTime;

	public bool m_EveryAward;

	/// <summary>
	/// One entry per daily ticket kind, addressed by a 1-based idx and stored as "EveryDayTicket"
	/// plus idx. The daily loops skip all ticket work while this is null.
	/// </summary>
	public int[] m_everyDayTicket;

	public bool m_CanUseProper;

	public int m_Energy;

	public int m_EnergyCount;

	public int m_ProperSkillLevel;

	public uint m_ProperSkillMoney;

	/// <summary>
	/// Length given to m_selectItem in Init and the bound used by the select-item accessors.
	/// </summary>
	public int SelectItemMaxCount = 5;

	public int m_DestinyScore;

	public int m_DestinyLove;

	public int m_DestinyWork;

	public int m_DestinyMoney;

	public int m_PlayCount;

	public int m_DestinyCount;

	public int m_continueGem;

	private string m_Accoun = string.Empty;

	/// <summary>
	/// Loads persisted values, allocates the 32-slot arrays and seeds five default tools. Destiny
	/// values load before CheckTime, so on a new day ClearDay's rerolled values replace the loaded
	/// ones, not the reverse.
	/// </summary>
	public void Init()
	{
		SelectItemMaxCount = 5;
		m_CanUseProper = true;
		elGameConfig.Get("DayPlayCount", ref m_PlayCount);
		elGameConfig.Get("Energy", ref m_Energy);
		elGameConfig.Get("RewardCount", ref m_loginRewardCount);
		elGameConfig.Get("vip", ref m_vip);
		elGameConfig.Get("guid", ref m_Guid);
		elGameConfig.Get("constellation", ref m_constellation);
		elGameConfig.Get("name", ref m_Name);
		elGameConfig.Get("accoun", ref m_Accoun);
		m_Item = new uint[32];
		m_TempItem = new int[32];
		m_BuffItem = new int[32];
		for (int i = 0; i < 32; i++)
		{
			// Slot 11 is skipped, so after Init it stays zero until SetTili writes it.
			if (i != 11)
			{
				elGameConfig.Get("PropTools" + i, ref m_Item[i]);
			}
		}
		m_selectItem = new PropToolsEnum[SelectItemMaxCount];
		m_selectItem[0] = PropToolsEnum.Shuffle;
		m_selectItem[1] = PropToolsEnum.KillOne;
		m_selectItem[2] = PropToolsEnum.SetSuper;
		m_selectItem[3] = PropToolsEnum.Switch;
		m_selectItem[4] = PropToolsEnum.SwapSoFar;
		// Set here, but ClearDay clears it when CheckTime detects a new day.
		m_EveryAward = true;
		LoadDestiny();
		CheckTime();
	}

	/// <summary>
	/// Stores the index (0 to 11) of the first of twelve names equal to FriendCon; with no match
	/// the field keeps its previous value.
	/// </summary>
	public void SetFriendFriendConstella(string FriendCon)
	{
		for (int i = 0; i < 12; i++)
		{
			if (FriendCon == LanguageManager.XingzuoName[i])
			{
				m_FriendConstella = (byte)i;
				break;
			}
		}
	}

	private void LoadDestiny()
	{
		elGameConfig.Get("DestinyLove", ref m_DestinyLove);
		elGameConfig.Get("DestinyMoney", ref m_DestinyMoney);
		elGameConfig.Get("DestinyWork", ref m_DestinyWork);
		// Integer mean, truncated: 50, 61 and 90 give 201 / 3 = 67.
		m_DestinyScore = (m_DestinyLove + m_DestinyMoney + m_DestinyWork) / 3;
	}

	/// <summary>
	/// Rounds the score up to a count of 20-point steps: 67 gives 3 with remainder 7, so 4, while
	/// 60 gives exactly 3. Scores rolled by ClearDay (20 to 100) give 1 to 5.
	/// </summary>
	public int GetDestinyCount()
	{
		int destinyCount = m_DestinyScore / 20;
		if (m_DestinyScore % 20 > 0)
		{
			destinyCount++;
		}
		return destinyCount;
	}

	/// <summary>
	/// False when there is no destiny score; otherwise true while plays so far plus temp have not
	/// passed m_DestinyCount, e.g. 2 plays, temp 1 and count 3 give true.
	/// </summary>
	public bool GetNeedDestiny(int temp = 0)
	{
		if (m_DestinyScore <= 0)
		{
			return false;
		}
		return m_PlayCount + temp <= m_DestinyCount;
	}

	/// <summary>
	/// A new day means a different day of the month, or more than 86460 seconds (one day plus one
	/// minute) since the stored time. A new day resets daily state and stores now; the same day
	/// reloads the ticket counts from elGameConfig.
	/// </summary>
	private void CheckTime()
	{
		DateTime time = DateTime.Now;
		string content = string.Empty;
		if (elGameConfig.Get("LastLoginTime", ref content))
		{
			// Parses the string written by time.ToString(), so both sides use the current
			// culture's format.
			LastLoginTime = Convert.ToDateTime(content);
			DateTime destTime = LastLoginTime.AddSeconds(86460.0);
			if (time.Day != LastLoginTime.Day || time > destTime)
			{
				ClearDay();
				elGameConfig.Set("LastLoginTime", time.ToString());
			}
			else if (m_everyDayTicket != null)
			{
				for (int count = 0; count < m_everyDayTicket.Length; count++)
				{
					int tempCount = 0;
					elGameConfig.Get("EveryDayTicket" + (count + 1), ref tempCount);
					SetEveryDayTicket(count + 1, tempCount);
				}
			}
		}
		else
		{
			// With no stored time, as on first run, the session counts as a new day.
			ClearDay();
			elGameConfig.Set("LastLoginTime", time.ToString());
		}
	}

	public void AddPlayCount()
	{
		// Persisted so the count survives restarts within the day; ClearDay resets it to zero.
		m_PlayCount++;
		elGameConfig.Set("DayPlayCount", m_PlayCount);
	}

	/// <summary>
	/// Clears the reward flag and play count, deletes the friend gift key, rerolls the three
	/// destiny values and refills each ticket from DataBaseManager's daily count.
	/// </summary>
	private void ClearDay()
	{
		m_EveryAward = false;
		m_PlayCount = 0;
		elGameConfig.Delete("DayGiveFriendTili");
		elGameConfig.Set("DayPlayCount", m_PlayCount);
		// Random.Range with int arguments excludes the maximum, so each value is 20 to 100.
		m_DestinyLove = UnityEngine.Random.Range(20, 101);
		m_DestinyMoney = UnityEngine.Random.Range(20, 101);
		m_DestinyWork = UnityEngine.Random.Range(20, 101);
		m_DestinyScore = (m_DestinyLove + m_DestinyMoney + m_DestinyWork) / 3;
		elGameConfig.Set("DestinyLove", m_DestinyLove);
		elGameConfig.Set("DestinyMoney", m_DestinyMoney);
		elGameConfig.Set("DestinyWork", m_DestinyWork);
		if (m_everyDayTicket != null)
		{
			for (int count = 0; count < m_everyDayTicket.Length; count++)
			{
				SetEveryDayTicket(count + 1, elSingleton<DataBaseManager>.Instance.GetEveryDayTicketCount(count));
			}
		}
	}

	/// <summary>
	/// idx is 1-based; an out-of-range idx yields 0.
	/// </summary>
	public int GetEveryDayTicket(int idx)
	{
		if (idx <= 0 || idx > m_everyDayTicket.Length)
		{
			return 0;
		}
		return m_everyDayTicket[idx - 1];
	}

	/// <summary>
	/// An out-of-range idx is ignored and nothing is stored.
	/// </summary>
	public void SetEveryDayTicket(int idx, int Ticket)
	{
		if (idx > 0 && idx <= m_everyDayTicket.Length)
		{
			m_everyDayTicket[idx - 1] = Ticket;
			elGameConfig.Set("EveryDayTicket" + idx, Ticket);
		}
	}

	/// <summary>
	/// Takes one ticket and persists the new count; returns false with no change when the count is
	/// zero or idx is invalid.
	/// </summary>
	public bool UseEveryDayTicket(int idx)
	{
		if (GetEveryDayTicket(idx) <= 0)
		{
			return false;
		}
		SetEveryDayTicket(idx, GetEveryDayTicket(idx) - 1);
		return true;
	}

	public void SetConstell(int constell)
	{
		m_constellation = constell;
		elGameConfig.Set("constellation", m_constellation);
	}

	public int GetConstell()
	{
		return m_constellation;
	}

	public void SetReward(int reward)
	{
		m_loginRewardCount = reward;
		elGameConfig.Set("RewardCount", reward);
	}

	public int GetReward()
	{
		return m_loginRewardCount;
	}

	/// <summary>
	/// Tags are swapped only when a nonzero level changes: 2 to 3 removes "vip2" and adds "vip3",
	/// while 0 to 2 only stores the value.
	/// </summary>
	public void SetVip(int vip)
	{
		if (m_vip != 0 && vip != m_vip)
		{
			DCAccount.removeTag("vip", "vip" + m_vip);
			DCAccount.addTag("vip", "vip" + vip);
		}
		m_vip = vip;
		elGameConfig.Set("vip", m_vip);
	}

	public int GetVip()
	{
		return m_vip;
	}

	public string GetAccount()
	{
		return m_Accoun;
	}

	public void SetAccount(string acc)
	{
		m_Accoun = acc;
		elGameConfig.Set("accoun", m_Accoun);
	}

	public void SetGuid(ulong guid)
	{
		m_Guid = guid;
		elGameConfig.Set("guid", m_Guid);
	}

	public ulong GetGuid()
	{
		return m_Guid;
	}

	public string getName()
	{
		return m_Name;
	}

	public void SetName(string name)
	{
		m_Name = name;
		elGameConfig.Set("name", m_Name);
	}

	public uint GetTili()
	{
		// Reloads the whole profile from elGameConfig if the item array is missing.
		if (m_Item == null || 11 >= m_Item.Length)
		{
			Init();
		}
		return m_Item[11];
	}

	public void SetTili(uint tili)
	{
		if (m_Item == null || 11 >= m_Item.Length)
		{
			Init();
		}
		m_Item[11] = tili;
		// Caps tili at 999, so 1200 stores 999.
		if (tili >= 999)
		{
			m_Item[11] = 999u;
		}
		elGameConfig.Set("PropTools" + 11, m_Item[11]);
		// Pushes the new value to whichever scene's Root component shows it.
		if (Application.loadedLevelName == "Mapscena")
		{
			LevelSelectionScript component = GameObject.Find("Root").GetComponent<LevelSelectionScript>();
			component.UpdateTili();
		}
		else if (Application.loadedLevelName == "GameScene")
		{
			InGameManager component2 = GameObject.Find("Root").GetComponent<InGameManager>();
			if ((bool)component2)
			{
				component2.UpdateTili();
			}
		}
	}

	/// <summary>
	/// Sums recorded scores for levels 1 to LevelCount, skipping levels whose score is -1.
	/// </summary>
	public uint GetScore()
	{
		uint score = 0u;
		for (int i = 0; i < elSingleton<DataBaseManager>.Instance.LevelCount; i++)
		{
			if (elSingleton<DataBaseManager>.Instance.GetLevelScore(i + 1) != -1)
			{
				score += (uint)elSingleton<DataBaseManager>.Instance.GetLevelScore(i + 1);
			}
		}
		return score;
	}

	/// <summary>
	/// Sums stars in the same way as GetScore, skipping -1 entries.
	/// </summary>
	public uint GetStar()
	{
		uint star = 0u;
		for (int i = 0; i < elSingleton<DataBaseManager>.Instance.LevelCount; i++)
		{
			if (elSingleton<DataBaseManager>.Instance.GetLevelStars(i + 1) != -1)
			{
				star += (uint)elSingleton<DataBaseManager>.Instance.GetLevelStars(i + 1);
			}
		}
		return star;
	}

	public uint GetCurScene()
	{
		uint level = 0u;
		return level;
	}

	public uint GetGem()
	{
		return m_Item[10];
	}

	/// <summary>
	/// AmpleGem shows the no-gem dialog on a shortfall. On success the gems are subtracted, then
	/// SetGem persists, refreshes the UI and reports the balance, and the loss is reported to
	/// DCCoin.
	/// </summary>
	public bool SpendGem(int gem)
	{
		if (!AmpleGem(gem))
		{
			return false;
		}
		m_Item[10] -= (uint)gem;
		SetGem(m_Item[10]);
		DCCoin.lost("0", "1", gem, m_Item[10]);
		return true;
	}

	/// <summary>
	/// Overwrites the gem slot, persists it, refreshes the scene UI and reports the total to DCCoin
	/// under "1"; gold uses "0".
	/// </summary>
	public void SetGem(uint gem)
	{
		m_Item[10] = gem;
		elGameConfig.Set("PropTools" + 10, gem);
		if (Application.loadedLevelName == "Mapscena")
		{
			LevelSelectionScript component = GameObject.Find("Root").GetComponent<LevelSelectionScript>();
			component.UpdateGem();
		}
		else if (Application.loadedLevelName == "GameScene")
		{
			InGameManager component2 = GameObject.Find("Root").GetComponent<InGameManager>();
			if ((bool)component2)
			{
				component2.UpdateGem();
			}
		}
		DCCoin.setCoinNum(gem, "1");
	}

	/// <summary>
	/// Only checks: when short, shows a no-gem box through the current scene's Root component and
	/// returns false without spending.
	/// </summary>
	public bool AmpleGem(int count)
	{
		if (GetGem() < count)
		{
			GameObject root = GameObject.Find("Root");
			if (root != null)
			{
				if (Application.loadedLevelName == "GameScene")
				{
					root.transform.GetComponent<InGameManager>().NoGemBox();
				}
				else if (Application.loadedLevelName == "Mapscena")
				{
					root.transform.GetComponent<LevelSelectionScript>().NoGemBox();
				}
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// Gold counterpart of AmpleGem, showing the no-money box instead.
	/// </summary>
	public bool AmpleGold(int count)
	{
		if (GetGold() < count)
		{
			GameObject root = GameObject.Find("Root");
			if (root != null)
			{
				if (Application.loadedLevelName == "GameScene")
				{
					root.transform.GetComponent<InGameManager>().NoMoneyBox();
				}
				else if (Application.loadedLevelName == "Mapscena")
				{
					root.transform.GetComponent<LevelSelectionScript>().NoMoneyBox();
				}
			}
			return false;
		}
		return true;
	}

	public uint GetGold()
	{
		return m_Item[9];
	}

	/// <summary>
	/// Works like SetGem for slot 9 and also sends a player data sync when reachable.
	/// </summary>
	public void SetGold(uint gold)
	{
		m_Item[9] = gold;
		elGameConfig.Set("PropTools" + 9, gold);
		if (Application.loadedLevelName == "Mapscena")
		{
			LevelSelectionScript component = GameObject.Find("Root").GetComponent<LevelSelectionScript>();
			component.UpdateMoney();
		}
		else if (Application.loadedLevelName == "GameScene")
		{
			InGameManager component2 = GameObject.Find("Root").GetComponent<InGameManager>();
			if ((bool)component2)
			{
				component2.UpdateMoney();
			}
		}
		if (elSingleton<elNetManager>.Instance.IsReachable())
		{
			elSingleton<elNetManager>.Instance.m_PacketHandler_Game.Packet_SyncData_Player(string.Empty);
		}
		DCCoin.setCoinNum(gold, "0");
	}

	/// <summary>
	/// Unlike AmpleGold, shows no dialog when short. The slot is reduced first, then SetGold
	/// persists and syncs it; e.g. 500 held and 120 spent leaves 380.
	/// </summary>
	public bool SpendGold(int gold)
	{
		if (m_Item[9] < gold)
		{
			return false;
		}
		m_Item[9] -= (uint)gold;
		SetGold(m_Item[9]);
		if (elSingleton<elNetManager>.Instance.IsReachable())
		{
			elSingleton<elNetManager>.Instance.m_PacketHandler_Game.Packet_SyncData_Player(string.Empty);
		}
		DCCoin.lost("0", "0", gold, m_Item[9]);
		return true;
	}

	/// <summary>
	/// Silently ignores idx outside 0 to SelectItemMaxCount - 1.
	/// </summary>
	public void SetSelectItem(int idx, PropToolsEnum prop)
	{
		if (idx >= 0 && idx < SelectItemMaxCount)
		{
			m_selectItem[idx] = prop;
		}
	}

	/// <summary>
	/// Returns None for an out-of-range idx.
	/// </summary>
	public PropToolsEnum GetSelectItem(int idx)
	{
		if (idx < 0 || idx >= SelectItemMaxCount)
		{
			return PropToolsEnum.None;
		}
		return m_selectItem[idx];
	}

	public string GetItemIcon(int idx)
	{
		if (idx < 0 || idx >= 32)
		{
			return string.Empty;
		}
		return PropItemName[idx];
	}

	public void ClearTempItem()
	{
		for (int i = 0; i < 32; i++)
		{
			m_TempItem[i] = 0;
		}
	}

	public void SetTempItemCount(int idx, int count)
	{
		if (idx < 0 || idx >= 32)
		{
			return;
		}
		m_TempItem[idx] = count;
	}

	public int GetTempItemCount(int idx)
	{
		if (idx < 0 || idx >= 32)
		{
			return 0;
		}
		return m_TempItem[idx];
	}

	public void AddTempItemCount(int idx, int Addcount)
	{
		if (idx >= 0 && idx < 32)
		{
			m_TempItem[idx] += Addcount;
		}
	}

	/// <summary>
	/// Returns false for a zero count or an out-of-range idx, because GetTempItemCount returns 0
	/// for both.
	/// </summary>
	public bool UseTempItem(int idx)
	{
		if (GetTempItemCount(idx) <= 0)
		{
			return false;
		}
		m_TempItem[idx]--;
		return true;
	}

	public uint GetItemCount(int idx)
	{
		if (idx < 0 || idx >= 32)
		{
			return 0u;
		}
		return m_Item[idx];
	}

	/// <summary>
	/// Takes one from a slot and persists it. When reachable, syncs the new count and reports the
	/// use with the world and level loaded in InGameManager.
	/// </summary>
	public bool UseItem(int idx)
	{
		if (GetItemCount(idx) <= 0)
		{
			return false;
		}
		m_Item[idx]--;
		elGameConfig.Set("PropTools" + idx, m_Item[idx]);
		if (elSingleton<elNetManager>.Instance.IsReachable())
		{
			elSingleton<elNetManager>.Instance.m_PacketHandler_Game.Packet_SyncData_Item(1, idx, m_Item[idx]);
			DCItem.consume(idx.ToString(), "1", (int)m_Item[idx], InGameManager.LoadWorld + "," + InGameManager.LoadLevel);
		}
		return true;
	}

	/// <summary>
	/// Only slots 20 to 31 are reduced, floored at zero (3 held and Count 5 give 0). Other valid
	/// slots keep their count but are still synced when sync is true and the network is reachable.
	/// </summary>
	public void RedItemCount(int idx, uint Count, bool sync = true)
	{
		if (idx >= 0 && idx < 32)
		{
			if (idx >= 20 && idx <= 31)
			{
				if (GetItemCount(idx) <= Count)
				{
					m_Item[idx] = 0u;
				}
				else
				{
					m_Item[idx] -= Count;
				}
				elGameConfig.Set("PropTools" + idx, m_Item[idx]);
			}
			if (sync && elSingleton<elNetManager>.Instance.IsReachable())
			{
				elSingleton<elNetManager>.Instance.m_PacketHandler_Game.Packet_SyncData_Item(1, idx, m_Item[idx]);
			}
		}
	}

	/// <summary>
	/// Routes by slot: 11 and 17 go to tili, 10 to gems, 9 to gold, 20 to 31 are capped at 999, and
	/// others are added uncapped.
	/// </summary>
	public void AddItemCount(int idx, uint Addcount, bool Sync = true)
	{
		if (idx < 0 || idx >= 32)
		{
			return;
		}
		if (idx == 11 || idx == 17)
		{
			// Tili rises by Addcount minus one, then AddLife is sent to the LifeManager object;
			// e.g. tili 4 and Addcount 3 give SetTili(6).
			SetTili(GetTili() + Addcount - 1u);
			GameObject.Find("LifeManager").SendMessage("AddLife");
		}
		else if (idx == 10)
		{
			SetGem(Addcount + GetGem());
		}
		else if (idx == 9)
		{
			SetGold(Addcount + GetGold());
		}
		else if (idx >= 20 && idx <= 31)
		{
			// Caps at 999: 990 held plus 20 stores 999.
			if (GetItemCount(idx) + Addcount >= 999)
			{
				m_Item[idx] = 999u;
			}
			else
			{
				m_Item[idx] += Addcount;
			}
			elGameConfig.Set("PropTools" + idx, m_Item[idx]);
		}
		else
		{
			m_Item[idx] += Addcount;
			elGameConfig.Set("PropTools" + idx, m_Item[idx]);
			if (idx == 19 && Application.loadedLevelName == "GameScene")
			{
				GameObject.Find("Root").GetComponent<InGameManager>().UpdateSkillEnergy();
			}
		}
		// This item sync is separate from the player sync that SetGold sends for slot 9.
		if (Sync && elSingleton<elNetManager>.Instance.IsReachable())
		{
			elSingleton<elNetManager>.Instance.m_PacketHandler_Game.Packet_SyncData_Item(1, idx, m_Item[idx]);
		}
		if (Application.loadedLevelName == "GameScene")
		{
			InGameManager component = GameObject.Find("Root").GetComponent<InGameManager>();
			if ((bool)component)
			{
				component.UpdateItemToolsNum();
			}
		}
	}

	/// <summary>
	/// Overwrites the count with no cap and persists it; syncs only when reachable and sync is
	/// true.
	/// </summary>
	public void SetItemCount(int idx, int count, bool sync = true)
	{
		if (idx >= 0 && idx < 32)
		{
			m_Item[idx] = (uint)count;
			elGameConfig.Set("PropTools" + idx, m_Item[idx]);
			if (elSingleton<elNetManager>.Instance.IsReachable() && sync)
			{
				elSingleton<elNetManager>.Instance.m_PacketHandler_Game.Packet_SyncData_Item(1, idx, m_Item[idx]);
			}
		}
	}

	public void SetBuffItemCount(int idx, int count)
	{
		if (idx >= 0 && idx < 32)
		{
			m_BuffItem[idx] = count;
		}
	}

	public int GetBuffItemCount(int idx)
	{
		if (idx < 0 || idx >= 32)
		{
			return 0;
		}
		return m_BuffItem[idx];
	}

	public void ClearBuffItem()
	{
		for (int i = 0; i < 32; i++)
		{
			m_BuffItem[i] = 0;
		}
	}

	/// <summary>
	/// Requests one skill item (slot 19) from the server with a type 1 store packet. Skips when
	/// m_ProperSkillLevel is positive and level m_ProperSkillLevel - 1 has no stars (-1), or when
	/// an item is already held. When offline, shows the no-wifi dialog instead.
	/// </summary>
	public void BuyProperSkill()
	{
		if (m_ProperSkillLevel > 0 && elSingleton<DataBaseManager>.Instance.GetLevelStars(m_ProperSkillLevel - 1) == -1)
		{
			return;
		}
		if (GetItemCount(19) > 0)
		{
			return;
		}
		if (!elSingleton<elNetManager>.Instance.IsReachable())
		{
			if (Application.loadedLevelName == "GameScene")
			{
				GameObject.Find("Root").GetComponent<InGameManager>().dlgBox.Show(true, LanguageManager.noWifiText);
			}
			else if (Application.loadedLevelName == "Mapscena")
			{
				GameObject.Find("Root").GetComponent<LevelSelectionScript>().dlgBox.Show(true, LanguageManager.noWifiText);
			}
		}
		else
		{
			FenvoBex.Packet_Item_Store_CS packet = new FenvoBex.Packet_Item_Store_CS();
			packet.m_guid = elSingleton<Player>.Instance.GetGuid();
			packet.m_type = 1;
			packet.m_itemId = 19;
			packet.m_itemNum = 1u;
			elSingleton<elNetManager>.Instance.Send(packet.PacketToByte());
		}
	}

	/// <summary>
	/// Grants the skill item only if none is held; AddItemCount persists, syncs and refreshes it.
	/// </summary>
	public bool GiveProperSkill()
	{
		if (GetItemCount(19) > 0)
		{
			return false;
		}
		AddItemCount(19, 1u);
		if (Application.loadedLevelName == "GameScene")
		{
			GameObject.Find("Root").GetComponent<InGameManager>().UpdateSkillEnergy();
		}
		return true;
	}

	/// <summary>
	/// Allows one more use; UseProperSkill clears the flag after each use.
	/// </summary>
	public void ResetProperSkill()
	{
		m_CanUseProper = true;
	}

	/// <summary>
	/// Fires once per reset: takes one slot 19 item when held, otherwise requires full energy and
	/// spends all of it by setting energy to zero. Returns false with no change when neither source
	/// is available or the flag is cleared.
	/// </summary>
	public bool UseProperSkill()
	{
		if (GetItemCount(19) <= 0 && m_Energy < m_EnergyCount)
		{
			return false;
		}
		if (!m_CanUseProper)
		{
			return false;
		}
		if (!UseItem(19))
		{
			if (m_Energy < m_EnergyCount)
			{
				return false;
			}
			m_Energy = 0;
			elGameConfig.Set("Energy", m_Energy);
		}
		m_CanUseProper = false;
		if (Application.loadedLevelName == "GameScene")
		{
			GameObject.Find("Root").GetComponent<InGameManager>().UpdateSkillEnergy();
		}
		return true;
	}

	/// <summary>
	/// Adds one energy, capped at m_EnergyCount, only while no skill item is held and the same
	/// level gate as BuyProperSkill passes; e.g. with count 5, energy 5 stays 5.
	/// </summary>
	public void AddEnergy()
	{
		if (GetItemCount(19) <= 0 && (m_ProperSkillLevel <= 0 || elSingleton<DataBaseManager>.Instance.GetLevelStars(m_ProperSkillLevel - 1) != -1))
		{
			m_Energy++;
			if (m_Energy >= m_EnergyCount)
			{
				m_Energy = m_EnergyCount;
			}
			if (Application.loadedLevelName == "GameScene")
			{
				GameObject.Find("Root").GetComponent<InGameManager>().UpdateSkillEnergy();
			}
			elGameConfig.Set("Energy", m_Energy);
		}
	}
}
