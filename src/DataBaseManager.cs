/*
 * Loads level tables from Resources as arrays of lines, and uses elGameConfig to record which
 * levels and element draws still need to reach the server. Init must run first: it fills the
 * per-mode line lists read by the table getters and the FragmentTab read by GetLevelFragment, and
 * rebuilds SyncLevelData and SyncElementData from saved markers. Level ids share one key space:
 * normal levels use their own number, step levels add 1000 and every-day levels add 2000, and
 * LevelSync2001 is reused as the slot count for AddEmoSync. Score setters save the value, mark the
 * level, and send a sync packet only when elNetManager reports the network reachable.
 */
using UnityEngine;
using System.Collections.Generic ;
using System;

public class DataBaseManager : elSingleton<DataBaseManager>
{
    public int LevelCount;//关卡数
    public int[] WorldCount;//每世界几关
    public int[] ActivityWorldCount;//挑战每世界几关
    /// <summary>
    /// One entry per normal level, in level order: the file's lines split on newline, or a single
    /// empty string when the file is missing, which the getters treat as no data.
    /// </summary>
    List<string[]> dataTab;
    //每级关卡的基础数据.
    public int TutorijalCount;//教学关卡数
    List<string[]> dataTutorijal;

    public int ActivityTeachCount;//挑战教学关卡数
    List<string[]> dataActivityTutorijal;

    public int[] ActivityCount;//活动关卡数
    List<string[]> dataActivity;
    public int[] EveryDayCount;//挑战关卡数
    List<string[]> dataEveryDay;
    //活动需要解锁信息
    public int[] ItemUseLock;
    //--------网络数据同步---------------------------
    public List<int> SyncLevelData;
    /// <summary>
    /// Levels whose element-draw slots are stored under SyncElementCount keys; Init rebuilds this
    /// list and DelSyncElementLevel empties it.
    /// </summary>
    public List<int> SyncElementData;
    public int[] TiliMoney;
    public string[] HeadName;
    public void Init()
    {
        char[] charStr = new char[] { '\n' };
        dataTab = new List<string[]>();
        for (int i = 0; i < LevelCount; i++)
        {

            // Files are numbered from 1, so index i loads TableLevel{i+1}, and index 0 holds level
            // 1.
            string str = string.Format("Tables/TableLevel{0}",i+1);

            TextAsset textAsset = Resources.Load(str) as TextAsset;
			
            if (textAsset == null)
            {
                Debug.Log(str + "Not exits");
            }

            // A missing file becomes a one-element array, so a table with a single line also reads
            // as missing in the getters, which require a Length above 1.
            string[] strArray = new string[] { "" };
            if (textAsset != null)
            {
                strArray = textAsset.text.Split(charStr);
            }
            dataTab.Add(strArray);
        }
        //教学关卡
        dataTutorijal = new List<string[]>();
        for (int i = 0; i < TutorijalCount; i++)
        {

            string str = "Tables/TutorijalTableLevel" + (i + 1);

            TextAsset textAsset = Resources.Load(str) as TextAsset;

            if (textAsset == null)
            {
                Debug.Log(str + "Not exits");
            }

            string[] strArray = new string[] { "" };
            if (textAsset != null)
            {
                strArray = textAsset.text.Split(charStr);
            }
            dataTutorijal.Add(strArray);
        }
        dataActivityTutorijal = new List<string[]>();
        for (int i = 0; i < ActivityTeachCount; i++)
        {
            string str = "Tables/ActivityTeachTabel" + (i + 1);
            TextAsset textAsset = Resources.Load(str) as TextAsset;

            if (textAsset == null)
            {
                Debug.Log(str + "Not exits");
            }

            string[] strArray = new string[] { "" };
            if (textAsset != null)
            {
                strArray = textAsset.text.Split(charStr);
            }
            dataActivityTutorijal.Add(strArray);
        }
        //活动关卡
        dataActivity = new List<string[]>();
        // Only the length of ActivityCount matters here; it decides how many stepLevel files are
        // loaded.
        for (int i = 0; i < ActivityCount.Length; i++)
        {

            string str = "Tables/stepLevel" + (i + 1);

            TextAsset textAsset = Resources.Load(str) as TextAsset;

            if (textAsset == null)
            {
                Debug.Log(str + "Not exits");
            }

            string[] strArray = new string[] { "" };
            if (textAsset != null)
            {
                strArray = textAsset.text.Split(charStr);
            }
            dataActivity.Add(strArray);
        }
        //挑战关卡
        dataEveryDay = new List<string[]>();
        for (int i = 0; i < EveryDayCount.Length; i++)
        {

            string str = "Tables/EveryDayLevel" + (i + 1);

            TextAsset textAsset = Resources.Load(str) as TextAsset;

            if (textAsset == null)
            {
                Debug.Log(str + "Not exits");
            }

            string[] strArray = new string[] { "" };
            if (textAsset != null)
            {
                strArray = textAsset.text.Split(charStr);

            }

            dataEveryDay.Add(strArray);
        }
        //下面的代码是用来同步关卡数据的.

        
        SyncLevelData = new List<int>();
        // Rebuilds the pending-sync list from the LevelSync markers written by AddSyncLevel.
        for (int i = 0; i < LevelCount; i++)
        {
            int Level = -1;
            if (elGameConfig.Get("LevelSync" + (i + 1), ref Level))
            {
                SyncLevelData.Add(i + 1);
            }
        }
        for (int i = 0; i < ActivityCount.Length; i++)
        {
            int Level = -1;
            // Step levels are keyed with a 1000 offset, so step level 3 is LevelSync1003.
            if (elGameConfig.Get("LevelSync" + (1000 + i + 1), ref Level))
            {
                SyncLevelData.Add(1000 + i + 1);
            }
        }
        // Starts at i = 1, skipping id 2001, because LevelSync2001 holds the AddEmoSync slot count
        // rather than a level marker; SetEveryLevelScore likewise never marks level 1.
        for (int i = 1; i < EveryDayCount.Length; i++)
        {
            int Level = -1;
            if (elGameConfig.Get("LevelSync" + (2000 + i + 1), ref Level))
            {
                SyncLevelData.Add(2000 + i + 1);
            }
        }
        //这段代码用来同步元素合成 
        //------------------同步元素合成数据-----------
        //--------元素合成----------
        //读表
        string str_dl = "Tables/tab_dl";
        TextAsset textAsset_dl = Resources.Load(str_dl) as TextAsset;

        if (textAsset_dl == null)
        {
            Debug.Log(str_dl + "Not exits");
        }

        string[] strArray_dl = new string[] { "" };
        if (textAsset_dl != null)
        {
            strArray_dl = textAsset_dl.text.Split(charStr);
            FragmentTab = new string[this.LevelCount];
            for (int i = 0; i < strArray_dl.Length; i++)
            {
                // Skips blank lines, such as the one left after a trailing newline.
                if (strArray_dl[i] == string.Empty)
                    continue;
                // The first ';' field of each line is a 1-based level, so a line "3;..." is stored
                // whole at FragmentTab[2], and levels outside 1..LevelCount are dropped; int.Parse
                // throws if that field is not a number.
                string[] strs = strArray_dl[i].Split(';');
                int level = int.Parse(strs[0])-1;
                if (level >= 0 && level < this.LevelCount)
                    FragmentTab[level] = strArray_dl[i];
            }
        }
        SyncElementData = new List<int>();
        // Element-draw levels are looked up only for ids 1 to ActivityCount.Length.
        for (int i = 0; i < ActivityCount.Length; i++)
        {
            int Level = -1;
            if (elGameConfig.Get("SyncElementCount" + (i + 1), ref Level))
            {
                SyncElementData.Add(i + 1);
            }
        }
    }
    #region 读表
    #region 锁表
    /// <summary>
    /// Takes a 1-based level; level 0 or a level above LevelCount gives an empty string, and a
    /// level with no tab_dl line gives null.
    /// </summary>
    public string GetLevelFragment(int level)
    {
        level -= 1;
        if (level < 0 || level >= this.LevelCount)
            return string.Empty;
        return this.FragmentTab[level];
    }
    /// <summary>
    /// 增加的时候Level1m_rand0算是count的话 这里计数的时候会是(count-1)
    /// </summary>
    /// <param name="Level"></param>
    /// <param name="m_rand"></param>
    public void AddSyncElementLevel(int Level, int m_rand)
    {
        // Stores m_rand in slot keys Level{Level}m_rand{i} and keeps the slot count in
        // SyncElementCount{Level}.
        int count = -1;
        if (elGameConfig.Get("SyncElementCount" + Level, ref count))
        {
            bool add = true;
            // There is no break, so every empty slot below count receives m_rand, not just the
            // first; add stays true only when all slots were already filled.
            for (int i = 0; i < count; i++)
            {
                string rand_Level = "Level" + Level + "m_rand" + (i);
                int m_rand_t = 0; //保存的序号值
                if (elGameConfig.Get(rand_Level, ref m_rand_t))
                {
                    continue;
                }
                else
                {
                    elGameConfig.Set(rand_Level, m_rand);
                    add = false;
                }
            }
            // When all count slots were filled, only the count grows by one here; with count 2 it
            // becomes 3.
            if (add)
            {
                count++;
                elGameConfig.Set("SyncElementCount" + Level, count);
            }
        }
        else
        {
            // First draw for this level: the count becomes 1 and slot 0 holds m_rand. Calling
            // Remove before Add keeps Level listed once, at the end.
            elGameConfig.Set("SyncElementCount" + Level, 1);
            count = 1;
            elGameConfig.Set("Level" + Level + "m_rand" + (count - 1), m_rand);
            //计数添加
            SyncElementData.Remove(Level);
            SyncElementData.Add(Level);
        }
    }

    public void DelSyncElementLevel()
    {
        // For each listed level, deletes every filled slot, then deletes the count key even if it
        // was never found.
        for (int i = 0; i < SyncElementData.Count; i++)
        {
            int count = 0;
            int m_rand_t = 0;
            if (elGameConfig.Get("SyncElementCount" + SyncElementData[i], ref count))
            {
                for (int j = 0; j < count; j++)
                {
                    string rand_Level = "Level" + SyncElementData[i] + "m_rand" + j;
                    if (elGameConfig.Get(rand_Level, ref m_rand_t))
                    {
                        elGameConfig.Delete(rand_Level);
                    }
                }
            }
            ///元素删完毕后删除count
            elGameConfig.Delete("SyncElementCount" + SyncElementData[i]);
        }
        //最后删除  本地内存中的对应元素的索引值
        SyncElementData.Clear();
    }
    #endregion
    /// <summary>
    /// Queues an every-day result in the slot keys LevelEveryOneSync{i} and LevelEveryOneEwai{i},
    /// with LevelSync2001 as the slot count, then sends Packet_SyncData_Emo when the network is
    /// reachable.
    /// </summary>
    public void AddEmoSync(int data,int Ewai)
    {
        int Level = -1;
        if (elGameConfig.Get("LevelSync" + 2001, ref Level))
        {
            bool add = false;
            // Writes data and Ewai into each empty slot below the count; any such write sets add,
            // which skips the append below.
            for (int i = 0; i < Level; i++)
            {
                int temp = -1;
                if (elGameConfig.Get("LevelEveryOneSync" + i, ref temp))
                {
                    continue;
                }
                elGameConfig.Set("LevelEveryOneSync" + i, data);
                elGameConfig.Set("LevelEveryOneEwai" + i, Ewai);
                add = true;
            }

            // With every slot filled, appends at index Level and raises the count: a count of 2
            // with slots 0 and 1 set writes slot 2 and stores 3.
            if (!add)
            {
                elGameConfig.Set("LevelEveryOneSync" + Level, data);
                elGameConfig.Set("LevelEveryOneEwai" + Level, Ewai);
                elGameConfig.Set("LevelSync" + 2001, Level + 1);
            }

        }
        else
        {
            elGameConfig.Set("LevelSync" + 2001, 1);
            elGameConfig.Set("LevelEveryOneSync" + 0, data);
            elGameConfig.Set("LevelEveryOneEwai" + 0, Ewai);
        }

        // When offline, the slots stay saved and no packet is sent.
        if (!elSingleton<elNetManager>.Instance.IsReachable())
        {
            return;
        }
        //同步当前数据
        elSingleton<elNetManager>.Instance.m_PacketHandler_Game.Packet_SyncData_Emo();
    }

    /// <summary>
    /// Deletes each filled Emo slot pair, then deletes the LevelSync2001 count even when none was
    /// stored.
    /// </summary>
    public void DeleteEmosync()
    {
        int Level = -1;
        if (elGameConfig.Get("LevelSync" + 2001, ref Level))
        {
            for (int i = 0; i < Level; i++)
            {
                int temp = -1;
                if (elGameConfig.Get("LevelEveryOneSync" + i, ref temp))
                {
                    elGameConfig.Delete("LevelEveryOneSync" + i);
                    elGameConfig.Delete("LevelEveryOneEwai" + i);
                }
            }
        }
        elGameConfig.Delete("LevelSync" + 2001);
    }
    /// <summary>
    /// A level that is already marked is left as is, so repeated calls list it in SyncLevelData
    /// once; the stored value 1 is only a presence marker.
    /// </summary>
    public void AddSyncLevel(int level)
    {
        int temp = -1;
        //确认是否已经记录进去
        if (elGameConfig.Get("LevelSync" + level, ref temp))
        {
            return;
        }
        //保存为每关的索引
        elGameConfig.Set("LevelSync" + level, 1);

        SyncLevelData.Add(level);
    }

    /// <summary>
    /// Removes the saved marker and the first matching id from SyncLevelData; List.Remove ignores
    /// an id that is not listed.
    /// </summary>
    public void DelSyncLevel(int level)
    {
        elGameConfig.Delete("LevelSync" + level);
        SyncLevelData.Remove(level);
    }
    /// <summary>
    /// Returns 0 when ItemUseLock is unset or Item falls outside it, so callers get a value for any
    /// index.
    /// </summary>
    public int GetUseItemLock(int Item)
    {
        if (ItemUseLock == null || Item < 0 || Item >= ItemUseLock.Length)
        {
            return 0;
        }
        return ItemUseLock[Item];
    }
    //返回挑战的关卡数
    public  int GetEveryDayTicketCount(int idx)
    {
        // idx is 0-based, unlike the Level argument of the table getters.
        if (idx < 0 || idx >= EveryDayCount.Length)
            return 0;
        return EveryDayCount[idx];
    }
    /// <summary>
    /// 获取挑战关卡信息
    /// </summary>
    /// <param name="Level"></param>
    /// <param name="strArray"></param>
    public bool GetTabelLevelEveryDay(int Level, out string[] strArray)
    {
        // Level is 1-based; 0, negative values and values past the loaded count give false with a
        // one-element empty array.
        if (Level > dataEveryDay.Count || Level <= 0)
        {
            strArray = new string[] { string.Empty };
            return false;
        }
        else
        {
            if (dataEveryDay[Level - 1].Length <= 1)
            {
                strArray = new string[] { string.Empty };
                return false;
            }
            else
            {
                strArray = dataEveryDay[Level - 1];
                return true;
            }
        }
    }


    /// <summary>
    /// Same search as GetWorldForLevel, but over ActivityWorldCount.
    /// </summary>
    public  int GetActivityWorldForLevel(int level)
    {

        for (int i = 0; i < ActivityWorldCount.Length; i++)
        {
            if (level <= ActivityWorldCount[i])
            {
                return i;
            }
        }
        return 0;
    }


    /// <summary>
    /// Returns the first index whose entry is at least level, reading entries as last-level bounds:
    /// with {15, 30}, level 20 fails 20 &lt;= 15, passes 20 &lt;= 30 and gives 1. Levels past every
    /// entry fall back to 0.
    /// </summary>
    public  int GetWorldForLevel(int level)
    {

        for (int i = 0; i < WorldCount.Length; i++)
        {
            if (level <= WorldCount[i])
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// True only when level equals an entry of WorldCount, such as 15 with {15, 30}.
    /// </summary>
    public  bool IsLastLevel(int level)
    {

        for (int i = 0; i < WorldCount.Length; i++)
        {
            if (level == WorldCount[i])
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 获取数据表格地图关卡信息
    /// </summary>
    /// <param name="level"></param>
    /// <param name="strArray"></param>
    public bool GetTableLevel(int level, out string[] strArray)
    {
        // level must be at least 1, because only the upper bound is checked before dataTab[level -
        // 1] is indexed.
        if (level > dataTab.Count)
        {
            strArray = new string[] { string.Empty };
            return false;
        }
        else
        {
            if(dataTab[level - 1].Length<=1)
            {
                strArray = new string[] { string.Empty };
                return false;
            }
            else
            {
                strArray = dataTab[level - 1];
                return true;
            }
        }
    }



    /// <summary>
    /// Same rules as GetTableLevel, applied to the tutorial tables.
    /// </summary>
    public bool GetTutorijalTableLevel(int level, out string[] strArray)
    {

        if (level > dataTutorijal.Count)
        {
            strArray = new string[] { string.Empty };
            return false;
        }
        else
        {
            if (dataTutorijal[level - 1].Length <= 1)
            {
                strArray = new string[] { string.Empty };
                return false;
            }
            else
            {
                strArray = dataTutorijal[level - 1];
                return true;
            }
        }
    }


    /// <summary>
    /// Same rules as GetTableLevel, applied to the ActivityTeachTabel files.
    /// </summary>
    public bool GetAcitivityTeachTable(int Level, out string[] strArray)
    {
        if (Level > dataActivityTutorijal.Count)
        {
            strArray = new string[] { string.Empty };
            return false;
        }
        else
        {
            if (dataActivityTutorijal[Level - 1].Length <= 1)
            {
                strArray = new string[] { string.Empty };
                return false;
            }
            else
            {
                strArray = dataActivityTutorijal[Level - 1];
                return true;
            }
        }

    }
    /// <summary>
    /// 获取数据表格活动关卡信息
    /// </summary>
    /// <param name="level"></param>
    /// <param name="strArray"></param>
    public bool GetActivityTableLevel(int level, out string[] strArray)
    {
        // Same 1-based, upper-bound-only check as GetTableLevel, applied to the stepLevel files.
        if (level > dataActivity.Count)
        {
            strArray = new string[] { string.Empty };
            return false;
        }
        else
        {
            if (dataActivity[level - 1].Length <= 1)
            {
                strArray = new string[] { string.Empty };
                return false;
            }
            else
            {
                strArray = dataActivity[level - 1];
                return true;
            }
        }
    }
    #endregion

    #region 读/存取

    /// <summary>
    /// Returns -1 when no star count is stored, so an unplayed level differs from one saved with 0
    /// stars; the score getters return 0 instead.
    /// </summary>
    public int GetLevelStars(int level)
    {
        int a = -1;
        if (elGameConfig.Get("Levelstar" + level, ref a))
        {
            return a;
        }
        else
        {
            return -1;
        }
    }
    public int GetLevelScore(int level)
    {
        int a = 0;
        if (elGameConfig.Get("LevelScore" + level, ref a))
        {
            return a;
        }
        else
        {
            return 0;
        }
    }
    /// <summary>
    /// Saves stars and score under keys suffixed with the level, marks the level for sync, and
    /// sends the packet only when reachable; when offline, the marker stays, so the level remains
    /// listed.
    /// </summary>
    public void SetLevelStars(int Level, int stars, int score)
    {
        elGameConfig.Set("Levelstar" + Level, stars);
        elGameConfig.Set("LevelScore" + Level, score);
        AddSyncLevel(Level);
        
        if (!elSingleton<elNetManager>.Instance.IsReachable())
        {
            return;
        }
        //字段一致性
        elSingleton<elNetManager>.Instance.m_PacketHandler_Game.Packet_SyncDataSend_();
    }

    public int GetStepLevelScore(int level)
    {

        int a = 0;
        if (elGameConfig.Get("StepLevelScore" + level, ref a))
        {
            return a;
        }
        else
        {
            return 0;
        }

    }

    public void SetStepLevelStars(int Level, int score)
    {
        elGameConfig.Set("StepLevelScore" + Level, score);

        // Step levels are marked with a 1000 offset, matching the ids that Init rebuilds.
        AddSyncLevel(Level + 1000);
        if (!elSingleton<elNetManager>.Instance.IsReachable())
        {
            return;
        }
        //字段一致性
        elSingleton<elNetManager>.Instance.m_PacketHandler_Game.Packet_SyncDataSend_();
    }
    public int GetEveryLevelScore(int level)
    {
        int a = 0;
        if (elGameConfig.Get("EveryLevelScore" + level, ref a))
        {
            return a;
        }
        else
        {
            return 0;
        }

    }

    public void SetEveryLevelScore(int Level, int score)
    {
        elGameConfig.Set("EveryLevelScore" + Level, score);
        // Level 1's score is saved but never marked, since id 2001 would collide with the
        // LevelSync2001 slot count used by AddEmoSync.
        if (Level == 1)
        {
            return;
        }
        AddSyncLevel(Level + 2000);
        if (!elSingleton<elNetManager>.Instance.IsReachable())
        {
            return;
        }
        //字段一致性
        elSingleton<elNetManager>.Instance.m_PacketHandler_Game.Packet_SyncDataSend_();
    }
    #endregion

    void Start()
    {
    }

    void Update()
    {
    }
    /// <summary>
    /// Holds one whole tab_dl line per level at index level - 1, with null for levels that have no
    /// line; the array exists only when tab_dl loaded.
    /// </summary>
    private string[] FragmentTab;
    public int[] StartsPrise;

    public int[] StartsPriseItem;
    public int[] StartsPriseCount;
}
