/*
 * Builds and sends the game's client-to-server packets for player, scene, reward, sync, friend and
 * item data, and maps server packet types to message objects. Each sender builds a packet object
 * and fills it from the elSingleton<Player> and elSingleton<DataBaseManager> instances or from
 * elGameConfig keys. It then passes the PacketToByte() bytes to
 * elSingleton<elNetManager>.Instance.Send. All Packet_Sync_CS senders share one packet type and
 * tell their payloads apart by m_dataType (0 to 4). Each of them returns without sending when
 * IsReachable() is false.
 */
using UnityEngine;
using System;
using System.Text;
using FenvoBex;


public class elPacket_Handler_Game : elPacketHandler
{
    public elPacket_Handler_Game()
    {
    }

    /// <summary>
    /// Returns a new message object for each server packet type listed here, and null for any other
    /// type. A match sets m_bCloseBox to false and calls ShowWait(false, false) on
    /// GameManager.instance. An unknown type skips that call.
    /// </summary>
    public override elGameMessage FindPaketMessage(PacketType eType)
    {
        elGameMessage game_message = null;
        bool close_box = false;
        if (eType == PacketType.ePacketPlayerInfoSC)
        {
            game_message = new elPacket_Player_Message();
        }
        else if (eType == PacketType.ePacketSceneInfoSC)
        {
            game_message = new elPacket_Scene_Message();
        }
        else if (eType == PacketType.ePacketSyncSC)
        {
            game_message = new elPacket_Sync_Message();
        }
        else if (eType == PacketType.ePacketLoginRewardSC)
        {
            game_message = new elPacket_LoginReward_Message();
        }
        else if (eType == PacketType.ePacketTopListSC)
        {
            game_message = new elPacket_TopList_Message();
        }
        else if (eType == PacketType.ePacketMailRequestSC)
        {
            game_message = new elPacket_MailRequest_Message();
        }
        else if (eType == PacketType.ePacketMailListSC)
        {
            game_message = new elPacket_MailList_Message();
        }
        else if (eType == PacketType.ePacketMailReceiveSC)
        {
            game_message = new elPacket_MailReceive_Message();
        }
        else if (eType == PacketType.ePacketMailDelSC)
        {
            game_message = new elPacket_MailDel_Message();
        }
        else if (eType == PacketType.ePacketFriendListSC)
        {
            game_message = new elPacket_FriendList_Message();
        }
        else if (eType == PacketType.ePacketFriendDelSC)
        {
            game_message = new elPacket_FriendDel_Message();
        }
        else if (eType == PacketType.ePacketFriendAddSC)
        {
            game_message = new elPacket_FriendAdd_Message();
        }
        else if (eType == PacketType.ePacketFriendGiveSC)
        {
            game_message = new elPacket_FriendGive_Message();
        }

        if (game_message != null)
        {
            game_message.m_bCloseBox = close_box;
            GameManager.instance.ShowWait(false, false);
        }

        return game_message;
    }

    public void Packet_PlayerInfoSend(string strName, string strPassword, string strUdid)
    {
        Debug.Log("_NET_SEND_ : Packet_PlayerInfoSend");

        Packet_Player_Info_CS sPlayerInfoPacket = new Packet_Player_Info_CS();

        elSingleton<elNetManager>.Instance.Send(sPlayerInfoPacket.PacketToByte(), false, false, false, false);
    }

    public void Packet_SceneInfoSend(string strName, string strPassword, string strUdid)
    {
        Debug.Log("_NET_SEND_ : Packet_SceneInfoSend");

        Packet_Scene_Info_CS sSceneInfoPacket = new Packet_Scene_Info_CS();

        elSingleton<elNetManager>.Instance.Send(sSceneInfoPacket.PacketToByte(), false, false, false, false);
    }

    public void Packet_LoginRewardSend(byte type, bool wait = false)
    {
        Debug.Log("_NET_SEND_ : Packet_LoginRewardSend");

        // The caller's wait flag is passed on as Send's third argument, and the other flags stay
        // false.
        Packet_Login_Reward_CS sPacket = new Packet_Login_Reward_CS() { m_guid = elSingleton<Player>.Instance.GetGuid(), m_msgType = type };

        elSingleton<elNetManager>.Instance.Send(sPacket.PacketToByte(), false, wait, false, false);
    }

    public void Packet_SyncData_Player(string strUdid)
    {
        // When the network is unreachable, this call sends nothing and keeps nothing for later.
        if (!elSingleton<elNetManager>.Instance.IsReachable())
        {
            return;
        }

        Debug.Log("_NET_SEND_ : Packet_SyncDataSend_Player");

        ASCIIEncoding strEncoder = new ASCIIEncoding();
        Packet_Sync_CS sPacket = new Packet_Sync_CS();
        sPacket.m_dataType = 0;
        // Account and udid are ASCII-encoded, so any non-ASCII character becomes '?'. The name
        // below uses UTF-8 and keeps such characters.
        sPacket.m_account = strEncoder.GetBytes(elSingleton<Player>.Instance.GetAccount());
        sPacket.m_guid = elSingleton<Player>.Instance.GetGuid();
        string val = elSingleton<Player>.Instance.getName();
        // A null name leaves m_name at whatever the packet constructor gave it.
        if (val != null)
        {
            sPacket.m_name = Encoding.UTF8.GetBytes(val);
        }
        sPacket.m_udid = strEncoder.GetBytes(strUdid);
        sPacket.m_constella = (byte)elSingleton<Player>.Instance.GetConstell();

        // These casts narrow without checking in C#'s default unchecked context, so a stamina of
        // 300 would go out as 44 in the byte field.
        sPacket.m_gold = (uint)elSingleton<Player>.Instance.GetGold();
        sPacket.m_sp = (byte)elSingleton<Player>.Instance.GetTili();
        // m_constella is assigned a second time here from the m_constellation field, and this is
        // the value that is sent.
        sPacket.m_constella = (byte)elSingleton<Player>.Instance.m_constellation;
        sPacket.m_Star = LevelSelectionScript.totalStars;
        // m_Star is read from the static LevelSelectionScript.totalStars, and the current scene is
        // narrowed to ushort.
        sPacket.m_curLevel = (ushort)elSingleton<Player>.Instance.GetCurScene();

        elSingleton<elNetManager>.Instance.Send(sPacket.PacketToByte(), true, false, false, true);
    }

    public void Packet_SyncData_Item(byte type, int ItemIdx, uint ItemCount)
    {
        if (!elSingleton<elNetManager>.Instance.IsReachable())
        {
            return;
        }

        Debug.Log("_NET_SEND_ : Packet_SyncDataSend_Item");

        ASCIIEncoding strEncoder = new ASCIIEncoding();
        Packet_Sync_CS sPacket = new Packet_Sync_CS();
        sPacket.m_dataType = 1;
        sPacket.m_account = strEncoder.GetBytes(elSingleton<Player>.Instance.GetAccount());
        sPacket.m_guid = elSingleton<Player>.Instance.GetGuid();
        // Only slot 0 of m_itemList is filled, and m_itemNum declares one item. ItemIdx is
        // narrowed to a byte and ItemCount to a ushort.
        sPacket.m_itemNum = 1;

        sPacket.m_itemList[0].m_entry = (byte)ItemIdx;
        sPacket.m_itemList[0].m_count = (ushort)ItemCount;

        elSingleton<elNetManager>.Instance.Send(sPacket.PacketToByte(), true, false, false, true);
    }

    public void Packet_SyncData_Emo()
    {
        if (!elSingleton<elNetManager>.Instance.IsReachable())
        {
            return;
        }

        int Levelcount = -1;
        // The key is the string "LevelSync2001". A missing key, or a count of zero or less, ends
        // the method without sending.
        if (!elGameConfig.Get("LevelSync" + 2001, ref Levelcount))
        {
            return;
        }

        if (Levelcount <= 0)
        {
            return;
        }

        Packet_Sync_CS sPacket = new Packet_Sync_CS();
        sPacket.m_dataType = 4;

        ASCIIEncoding strEncoder = new ASCIIEncoding();
        sPacket.m_account = strEncoder.GetBytes(elSingleton<Player>.Instance.GetAccount());
        sPacket.m_guid = elSingleton<Player>.Instance.GetGuid();

        // Every entry in this packet carries the same m_rand: the sum of the local year, month and
        // day, narrowed to ushort.
        ushort curRand = (ushort)(System.DateTime.Now.Year + System.DateTime.Now.Month + System.DateTime.Now.Day);

        int subCount = 0;
        for (int i = 0; i < Levelcount; i++)
        {
            // The loop stops at the packet's element capacity. Because subCount never exceeds i,
            // the write at subCount stays inside the array.
            if (i >= sPacket.m_sceneElementList.Length)
            {
                break;
            }

            int eleID = -1;
            // A missing LevelEveryOneSync key leaves eleID at -1. A missing LevelEveryOneEwai key
            // leaves eleNum at 0.
            if (elGameConfig.Get("LevelEveryOneSync" + i, ref eleID))
            {
                
            }

            int eleNum = 0;
            elGameConfig.Get("LevelEveryOneEwai" + i, ref eleNum);

            // Only positive element ids are copied, packed from the front without gaps. For
            // example, ids -1, 7, 0, 3 give two entries, for 7 and 3, with subCount ending at 2.
            if (eleID > 0)
            {
                // Every entry is tagged with scene 2001, the same level whose count key was read
                // above.
                sPacket.m_sceneElementList[subCount].m_sceneId = (ushort)2001;
                sPacket.m_sceneElementList[subCount].m_rand = curRand;
                sPacket.m_sceneElementList[subCount].m_element = (ushort)eleID;
                sPacket.m_sceneElementList[subCount].m_elementNum = (ushort)eleNum;
                subCount++;
            }
        }

        sPacket.m_sceneElementNum = (byte)subCount;

        // The packet goes out only if at least one entry was added.
        if (sPacket.m_sceneElementNum > 0)
        {
            elSingleton<elNetManager>.Instance.Send(sPacket.PacketToByte(), true, false, false, true);
        }
    }

    public void Packet_SyncDataSend_()
    {
        if (!elSingleton<elNetManager>.Instance.IsReachable())
        {
            return;
        }

        // Nothing is sent when DataBaseManager holds no pending level ids.
        if (elSingleton<DataBaseManager>.Instance.SyncLevelData == null || elSingleton<DataBaseManager>.Instance.SyncLevelData.Count <= 0)
        {
            return;
        }

        Debug.Log("_NET_SEND_ : Packet_SyncDataSend_Level");

        ASCIIEncoding strEncoder = new ASCIIEncoding();
        Packet_Sync_CS sPacket = new Packet_Sync_CS();
        sPacket.m_dataType = 2;
        sPacket.m_account = strEncoder.GetBytes(elSingleton<Player>.Instance.GetAccount());
        sPacket.m_guid = elSingleton<Player>.Instance.GetGuid();

        sPacket.m_sceneNum = (byte)elSingleton<DataBaseManager>.Instance.SyncLevelData.Count;

        for (int i = 0; i < elSingleton<DataBaseManager>.Instance.SyncLevelData.Count; i++)
        {
            if (i >= sPacket.m_sceneList.Length)
            {
                break;
            }

            sPacket.m_sceneList[i].m_sceneId = (ushort)(elSingleton<DataBaseManager>.Instance.SyncLevelData[i]);

            // The score lookup depends on the id range. Ids up to 1000 use GetLevelScore with the
            // id itself, 1001 to 2000 use GetStepLevelScore with id minus 1000, and higher ids use
            // GetEveryLevelScore with id minus 2000. For example, id 1005 reads step level 5 and
            // id 2003 reads every-level 3.
            if(sPacket.m_sceneList[i].m_sceneId <= 1000)
            {
                sPacket.m_sceneList[i].m_scoreNum = (uint)(elSingleton<DataBaseManager>.Instance.GetLevelScore(sPacket.m_sceneList[i].m_sceneId));
            }
            else if(sPacket.m_sceneList[i].m_sceneId <= 2000)
            {
                sPacket.m_sceneList[i].m_scoreNum = (uint)(elSingleton<DataBaseManager>.Instance.GetStepLevelScore(sPacket.m_sceneList[i].m_sceneId - 1000));
            }
            else
            {
                sPacket.m_sceneList[i].m_scoreNum = (uint)(elSingleton<DataBaseManager>.Instance.GetEveryLevelScore(sPacket.m_sceneList[i].m_sceneId - 2000));
            }
        }

        elSingleton<elNetManager>.Instance.Send(sPacket.PacketToByte(), true, false, false, true);
    }

    public void Packet_SyncElementData()
    {
        if (!elSingleton<elNetManager>.Instance.IsReachable())
        {
            return;
        }

        if (elSingleton<DataBaseManager>.Instance.SyncElementData == null || elSingleton<DataBaseManager>.Instance.SyncElementData.Count <= 0)
        {
            return;
        }

        Debug.Log("_NET_SEND_ : Packet_SyncDataSend_Level");

        ASCIIEncoding strEncoder = new ASCIIEncoding();
        Packet_Sync_CS sPacket = new Packet_Sync_CS();
        sPacket.m_dataType = 3;
        sPacket.m_account = strEncoder.GetBytes(elSingleton<Player>.Instance.GetAccount());
        sPacket.m_guid = elSingleton<Player>.Instance.GetGuid();

        int subCount = 0;

        // Each id in SyncElementData names a level. Every stored draw for that level becomes at
        // most one element entry.
        for (int i = 0; i < elSingleton<DataBaseManager>.Instance.SyncElementData.Count; i++)
        {
            if(subCount >= sPacket.m_sceneElementList.Length)
            {
                break;
            }

            int count = -1;
            // SyncElementCount<id> gives how many draws were stored for the level. Each draw's
            // value is read from the key Level<id>m_rand<j>, and a draw whose key is missing is
            // skipped.
            if(elGameConfig.Get("SyncElementCount" + elSingleton<DataBaseManager>.Instance.SyncElementData[i], ref count))
            {
                for(int j = 0; j < count; j++)
                {
                    int rand = 0;
                    string key = "Level" + elSingleton<DataBaseManager>.Instance.SyncElementData[i] + "m_rand" + j;
                    if(elGameConfig.Get(key, ref rand))
                    {
                        int index = 0;
                        // her and bom are rebuilt for every draw, so slots the fragment does not
                        // fill are always 0.
                        int[] her = new int[12];
                        int[] bom = new int[12];

                        char[] splitReplit = new char[] { ',' };
                        char[] splitReplit1 = new char[] { ';' };

                        // GetLevelFragment returns a ';'-separated list. The piece before the
                        // first ';' is skipped, and each later piece is read as "weight,count".
                        // int.Parse throws FormatException on a non-numeric part.
                        string[] tempPromt1 = elSingleton<DataBaseManager>.Instance.GetLevelFragment(elSingleton<DataBaseManager>.Instance.SyncElementData[i]).Split(splitReplit1);

                        for (int m = 0; m < tempPromt1.Length - 1; m++)
                        {
                            if (m >= 12)
                            {
                                break;
                            }

                            // Indexes m + 1, so the loop stops one piece short of the end of the
                            // split array.
                            string[] tempPromt = tempPromt1[m + 1].Split(splitReplit);
                            // her keeps the running total of weights and bom the count for each
                            // piece. For example, pieces "10,1" and "20,3" give her = {10, 30, 0,
                            // ...} and bom = {1, 3, 0, ...}.
                            index += int.Parse(tempPromt[0]);
                            her[m] = index;
                            bom[m] = int.Parse(tempPromt[1]);
                        }

                        // The first slot whose running total is at least rand wins. With the
                        // example above, a rand of 15 picks k = 1 and records element 21 with
                        // count 3. Unfilled slots are 0, so a positive rand above the last total
                        // adds no entry for that draw.
                        for(int k = 0; k < 12; k++)
                        {
                            if(rand <= her[k])
                            {
                                sPacket.m_sceneElementList[subCount].m_sceneId = (ushort)elSingleton<DataBaseManager>.Instance.SyncElementData[i];
                                sPacket.m_sceneElementList[subCount].m_rand = (ushort)rand;
                                sPacket.m_sceneElementList[subCount].m_element = (ushort)(k + 20);
                                sPacket.m_sceneElementList[subCount].m_elementNum = (ushort)bom[k];
                                subCount++;
                                break;;
                            }
                        }
                    }
                }
            }
        }

        sPacket.m_sceneElementNum = (byte)subCount;

        // Unlike Packet_SyncData_Emo, this sends even when subCount is 0.
        elSingleton<elNetManager>.Instance.Send(sPacket.PacketToByte(), true, false, false, true);
    }

    public void Packet_RequestFriendDataSend()
    {
        Debug.Log("_NET_SEND_ : Packet_SyncPlatformFriendSend");

        Packet_Friend_List_CS sPacket = new Packet_Friend_List_CS();
        sPacket.m_guid = elSingleton<Player>.Instance.GetGuid();
        // m_opType 0 asks for the friend list. Packet_SyncPlatformFriendSend uses 1 together with
        // a platform type.
        sPacket.m_opType = 0;

        elSingleton<elNetManager>.Instance.Send(sPacket.PacketToByte(), false, true, false, false);
    }

    public void Packet_SyncPlatformFriendSend(int platformType)
    {
        Debug.Log("_NET_SEND_ : Packet_SyncPlatformFriendSend");

        Packet_Friend_List_CS sPacket = new Packet_Friend_List_CS();
        sPacket.m_guid = elSingleton<Player>.Instance.GetGuid();
        sPacket.m_opType = 1;
        sPacket.m_platformType = (byte)platformType;

        elSingleton<elNetManager>.Instance.Send(sPacket.PacketToByte(), true, false, false, false);
    }

    public void Packet_FriendAddListSend()
    {
        Debug.Log("_NET_SEND_ : Packet_FriendAddListSend");

        // m_opType is not set here and keeps the packet's default. Packet_FriendAddSend instead
        // sets 1 with a specific friend guid.
        Packet_Friend_Add_CS sPacket = new Packet_Friend_Add_CS() { m_guid = elSingleton<Player>.Instance.GetGuid(), m_SelfConstella = (byte)elSingleton<Player>.Instance.m_constellation, m_FriendConstella = elSingleton<Player>.Instance.m_FriendConstella };

        elSingleton<elNetManager>.Instance.Send(sPacket.PacketToByte(), false, true, false, false);
    }

    public void Packet_FriendAddSend(ulong friendGuid)
    {
        Debug.Log("_NET_SEND_ : Packet_FriendAddSend");

        Packet_Friend_Add_CS sPacket = new Packet_Friend_Add_CS() { m_guid = elSingleton<Player>.Instance.GetGuid(), m_opType = 1, m_friendGuid = friendGuid };

        elSingleton<elNetManager>.Instance.Send(sPacket.PacketToByte(), false, true, false, false);
    }

    public void Packet_FriendDelSend(ulong friendGuid)
    {
        Debug.Log("_NET_SEND_ : Packet_FriendDelSend");

        Packet_Friend_Del_CS sPacket = new Packet_Friend_Del_CS() { m_guid = elSingleton<Player>.Instance.GetGuid(), m_friendGuid = friendGuid };

        elSingleton<elNetManager>.Instance.Send(sPacket.PacketToByte(), false, true, false, false);
    }

    public void Packet_FriendGiveSend(ulong friendGuid, byte itemType, uint itemNum)
    {
        Debug.Log("_NET_SEND_ : Packet_FriendGiveSend");

        // One give entry is carried. itemNum is narrowed to a ushort, so values above 65535 wrap.
        Packet_Friend_Give_CS sPacket = new Packet_Friend_Give_CS() { m_guid = elSingleton<Player>.Instance.GetGuid(), m_giveInfoNum = 1 };

        sPacket.m_giveInfo[0].m_friendGuid = friendGuid;
        sPacket.m_giveInfo[0].m_itemType = itemType;
        sPacket.m_giveInfo[0].m_itemNum = (ushort)itemNum;

        elSingleton<elNetManager>.Instance.Send(sPacket.PacketToByte(), false, false, false, false);
    }
}
