/*
 * Keeps one client connection to the game server and moves outgoing packets through it. Send
 * writes straight to elNetClient when connected. When not connected, Send queues a login packet,
 * then optional sync packets built from DataBaseManager and elGameConfig, then the caller's
 * packet, and starts a connection. Each Update call times out a pending connect after 10 seconds
 * and dispatches received data once no connect is pending. Update also acts on the client's
 * connect state: it hides the wait indicator, clears stored sync data, or reports failure.
 * Incoming packet types become game messages by asking each registered elPacketHandler in turn.
 */
using FenvoBex;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class elNetManager : elSingleton<elNetManager>
{
    private const int _iLimitConnectCount = 2;
    private const int _iLimitConnectCountBattle = 5;
    /// <summary>
    /// Owns the socket and the connect state (csNone, csConnecting, csSuccess, csFailed) that Send
    /// and Update read and change.
    /// </summary>
    public elNetClient _NetClient = new elNetClient();
    /// <summary>
    /// Packets held while no connection exists, in send order: login first, then any sync packets,
    /// then the caller's packet. Every entry is a fresh copy, so later changes to a caller's array
    /// do not alter queued bytes. Update clears it on connect failure, and Send clears it if
    /// Connect fails.
    /// </summary>
    private Queue<byte[]> m_connectSendDataBuffer = new Queue<byte[]>();
    /// <summary>
    /// True from a successful Connect until the client reports connected or Close runs. While true,
    /// Update skips Dispatch and checks the 10 second timeout instead.
    /// </summary>
    private bool _bConnecting;
    private int _ConnectFailedCount;
    /// <summary>
    /// Time.time taken at Connect; Update compares against it for the timeout.
    /// </summary>
    private float _fConnectTime;
    public elE_CONNECT_SERVER_TYPE m_eConnectServerType;
    /// <summary>
    /// Each handler's base constructor adds it to m_HandlerList, so creating this manager registers
    /// these five handlers in this order.
    /// </summary>
    public elPacket_Handler_Login m_PacketHandler_Login = new elPacket_Handler_Login();
    public elPacket_Handler_System m_PacketHandler_System = new elPacket_Handler_System();
    public elPacket_Handler_Battle m_PacketHandler_Battle = new elPacket_Handler_Battle();
    public elPacket_Handler_Game m_PacketHandler_Game = new elPacket_Handler_Game();
    public elPacket_Handler_Purchase m_PacketHandler_Purchase = new elPacket_Handler_Purchase();
    /// <summary>
    /// Called by _ConnectFailed; starts as an empty delegate so the call is harmless when nobody
    /// replaced it.
    /// </summary>
    public Action OnStateFunction = delegate {  };
    protected float _fSendKeepAliveTime;
    /// <summary>
    /// Shared by all instances; FindPaketMessage walks it in registration order and returns the
    /// first non-null message. A handler created twice appears twice.
    /// </summary>
    public static List<elPacketHandler> m_HandlerList = new List<elPacketHandler>();
    /// <summary>
    /// Set when an element or daily sync packet is queued. On the next csSuccess, Update clears it
    /// and deletes the stored sync data, so that data is dropped only after a connection succeeds.
    /// </summary>
    private bool _updateData;
    public bool IsReachable()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    public bool IsCarrierDataNetwork()
    {
        return Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork;
    }
    /// <summary>
    /// Reports failure only when the client is not set to reconnect.
    /// </summary>
    private void _CheckNetError()
    {
        if (!this._NetClient.m_bReConnect)
        {
            this._ConnectFailed(elE_MESSAGEBOX_CONFIRM_TYPE.OK);
        }
    }

    private void _ConnectFailed(elE_MESSAGEBOX_CONFIRM_TYPE eType)
    {
        if (eType == elE_MESSAGEBOX_CONFIRM_TYPE.OK)
        {
            if (this.OnStateFunction != null)
            {
                this.OnStateFunction();
            }
        }
    }

    private void _NetError(elE_MESSAGEBOX_CONFIRM_TYPE eType)
    {
        if (eType == elE_MESSAGEBOX_CONFIRM_TYPE.OK)
        {
        }
    }

    /// <summary>
    /// OK queues a connect-server game message with the given delay (default 0.1). CANCEL hides the
    /// wait indicator and calls ResetSendBuffer. Other confirm types do nothing.
    /// </summary>
    public void _NetReconnect(elE_MESSAGEBOX_CONFIRM_TYPE eType, float fDelayTime = 0.1f)
    {
        if (eType == elE_MESSAGEBOX_CONFIRM_TYPE.OK)
        {
            elSingleton<elGameMessageManager>.Instance.AddMessage(new elGM_ConnectServer(false, fDelayTime), false);
        }
        else if (eType == elE_MESSAGEBOX_CONFIRM_TYPE.CANCEL)
        {
            GameManager.instance.ShowWait(false, false);
            ResetSendBuffer();
        }
    }

    /// <summary>
    /// The failure count is reset whatever the answer. Only OK switches the target to
    /// LoadBalancer_Other.
    /// </summary>
    private void _NetReconnectToNewGateWay(elE_MESSAGEBOX_CONFIRM_TYPE eType)
    {
        this._ConnectFailedCount = 0;
        if (eType == elE_MESSAGEBOX_CONFIRM_TYPE.OK)
        {
            elSingleton<elNetManager>.Instance.m_eConnectServerType = elE_CONNECT_SERVER_TYPE.LoadBalancer_Other;
        }
    }

    public static void AddHandler(elPacketHandler handler)
    {
        elNetManager.m_HandlerList.Add(handler);
    }

    public void Close()
    {
        this._bConnecting = false;
        UnityEngine.Debug.Log("Connecting .....Close");
        this._NetClient.Close();
    }

    /// <summary>
    /// Open failing sets error step 9 and returns false without touching _bConnecting. Success
    /// starts the timeout clock that Update checks.
    /// </summary>
    public bool Connect(string strIP, int iPort, bool disposable)
    {
        if (!this._NetClient.Open(strIP, iPort, disposable))
        {
            this._NetClient.m_iErrorStep = 9;
            return false;
        }
        this._bConnecting = true;
        this._fConnectTime = Time.time;
        UnityEngine.Debug.Log("Connecting .....");
        return true;
    }

    /// <summary>
    /// Cuts the text at the first NUL character. For example, {'a','b','\0','c'} gives "ab". Input
    /// with no NUL is returned whole.
    /// </summary>
    public static string ConvertString(char[] strString)
    {
        string text = new string(strString);
        int num = text.IndexOf('\0');
        if (num != -1)
        {
            return text.Substring(0, num);
        }
        return text;
    }

    public void Disconnect(int iErrorStep, bool bReconnect)
    {
        this._NetClient.Disconnect(iErrorStep, bReconnect, string.Empty);
    }

    /// <summary>
    /// XORs the first iLenth characters in place with a fixed value. Running it twice on the same
    /// range restores the original text. An iLenth larger than the array throws
    /// IndexOutOfRangeException.
    /// </summary>
    public void EncodeString(ref char[] strText, int iLenth)
    {
        for (int i = 0; i < iLenth; i++)
        {
            strText[i] = (char)(strText[i] ^ 19);
        }
    }

    /// <summary>
    /// Returns null and logs an error when no registered handler knows the type.
    /// </summary>
    public static elGameMessage FindPaketMessage(PacketType eType)
    {
        elGameMessage elGameMessage = null;
        foreach (elPacketHandler current in elNetManager.m_HandlerList)
        {
            elGameMessage = current.FindPaketMessage(eType);
            if (elGameMessage != null)
            {
                return elGameMessage;
            }
        }
        Debug.LogError("Not Found packettype Error - type(" + eType.ToString() + ")");
        return elGameMessage;
    }

    public bool IsConnected()
    {
        return this._NetClient.p_IsConnected;
    }

    /// <summary>
    /// Clears the connecting flag and the failure count so a new attempt starts fresh.
    /// </summary>
    public void ResetConnectInfo(bool bResetFriendPVP = true)
    {
        this._bConnecting = false;
        this._ConnectFailedCount = 0;
        if (bResetFriendPVP)
        {
        }
    }

    /// <summary>
    /// Connected: the packet goes straight to the client. Not connected: the packet is queued, with
    /// login and sync packets ahead of it when the queue is empty and isLogin is false, and a
    /// connect starts if the client state is csNone. bShowBox shows the wait indicator before
    /// either path.
    /// </summary>
    public void Send(byte[] packet_data, bool disposable = false, bool bShowBox = false, bool isLogin = false, bool isSync = false)
    {
        if (bShowBox)
        {
            GameManager.instance.ShowWait(true, false);
        }
        if (this.IsConnected())
        {
            this._NetClient.Send(packet_data);
        }
        else
        {
            // A login-flagged packet, or a queue already holding packets, gets no new login
            // prefix, so only one login leads each batch.
            if (isLogin || this.m_connectSendDataBuffer.Count > 0)
            {
            }
            else
            {
                // Account and mac strings are encoded as ASCII; characters outside ASCII become
                // '?' under ASCIIEncoding.
                ASCIIEncoding aSCIIEncoding = new ASCIIEncoding();
                Debug.Log("_NET_SEND_ : Packet_LoginSend");
                string s = "1:2:3:4:5";
                byte[] array = new Packet_Login_CS
                {
                    m_account = aSCIIEncoding.GetBytes(elSingleton<Player>.Instance.GetAccount())
                    ,
                    m_mac = aSCIIEncoding.GetBytes(s)
                }.PacketToByte();
                int num = array.Length;
                byte[] array2 = new byte[num];
                Array.Copy(array, array2, num);
                this.m_connectSendDataBuffer.Enqueue(array2);
                // isSync callers skip building the three sync packets; only login and their own
                // packet are queued.
                if (!isSync)
                {
                    if (elSingleton<DataBaseManager>.Instance.SyncLevelData != null && elSingleton<DataBaseManager>.Instance.SyncLevelData.Count > 0)
                    {
                        Debug.Log("_NET_SEND_ : Packet_SyncDataSend_Level");                        
                        Packet_Sync_CS packet_Sync_CS = new Packet_Sync_CS();
                        packet_Sync_CS.m_dataType = 2;
                        packet_Sync_CS.m_account = aSCIIEncoding.GetBytes(elSingleton<Player>.Instance.GetAccount());
                        packet_Sync_CS.m_guid = elSingleton<Player>.Instance.GetGuid();
                        int num2 = 0;
                        // Fills at most m_sceneList.Length entries. num2 counts written slots and
                        // i walks the source list, so a skipped id leaves num2 unchanged and its
                        // slot is overwritten by the next id.
                        for (int i = 0; i < elSingleton<DataBaseManager>.Instance.SyncLevelData.Count; i++)
                        {
                            if (num2 >= packet_Sync_CS.m_sceneList.Length)
                            {
                                break;
                            }

                            packet_Sync_CS.m_sceneList[num2].m_sceneId = (ushort)elSingleton<DataBaseManager>.Instance.SyncLevelData[i];
                            // Scene 2001 is never sent in this packet; its data goes out in the
                            // dataType 4 packet below.
                            if (packet_Sync_CS.m_sceneList[num2].m_sceneId == 2001)
                            {
                                continue;
                            }
                            // The score lookup index depends on the id range. Ids up to 1000 use
                            // the id itself, 1001 to 2000 subtract 1000, and higher ids subtract
                            // 2000. For example, id 1005 reads GetLevelScore(5).
                            if (packet_Sync_CS.m_sceneList[num2].m_sceneId <= 1000)
                            {
                            	packet_Sync_CS.m_sceneList[num2].m_scoreNum = (uint)elSingleton<DataBaseManager>.Instance.GetLevelScore((int)packet_Sync_CS.m_sceneList[num2].m_sceneId);
                            }
                            else if (packet_Sync_CS.m_sceneList[num2].m_sceneId <= 2000)
                            {
                                packet_Sync_CS.m_sceneList[num2].m_scoreNum = (uint)elSingleton<DataBaseManager>.Instance.GetLevelScore((int)(packet_Sync_CS.m_sceneList[num2].m_sceneId - 1000));
                            }
                            else
                            {
                                packet_Sync_CS.m_sceneList[num2].m_scoreNum = (uint)elSingleton<DataBaseManager>.Instance.GetLevelScore((int)(packet_Sync_CS.m_sceneList[num2].m_sceneId - 2000));
                            }

                            num2++;
                        }
                        // Only the first num2 slots count, so a trailing skipped 2001 left in a
                        // slot is outside the reported number.
                        packet_Sync_CS.m_sceneNum = (byte)num2;
                        if (num2 > 0)
                        {
                            byte[] array3 = packet_Sync_CS.PacketToByte();
                            int num5 = array3.Length;
                            byte[] array4 = new byte[num5];
                            Array.Copy(array3, array4, num5);
                            this.m_connectSendDataBuffer.Enqueue(array4);
                        }
                    }
                    if (elSingleton<DataBaseManager>.Instance.SyncElementData != null && elSingleton<DataBaseManager>.Instance.SyncElementData.Count > 0)
                    {
                        Debug.Log("_NET_SEND_ : Packet_SyncDataSend_Level");						
                        Packet_Sync_CS packet_Sync_CS2 = new Packet_Sync_CS();
                        packet_Sync_CS2.m_dataType = 3;
                        packet_Sync_CS2.m_account = aSCIIEncoding.GetBytes(elSingleton<Player>.Instance.GetAccount());
                        packet_Sync_CS2.m_guid = elSingleton<Player>.Instance.GetGuid();
                        int num6 = 0;
                        // For each level, "SyncElementCount<level>" gives how many random values
                        // to read. Each value, "Level<level>m_rand<i>", is matched against that
                        // level's fragment table.
                        for (int j = 0; j < elSingleton<DataBaseManager>.Instance.SyncElementData.Count; j++)
                        {
                            if (num6 >= packet_Sync_CS2.m_sceneElementList.Length)
                            {
                                break;
                            }
                            int num4 = -1;
                            if (elGameConfig.Get("SyncElementCount" + elSingleton<DataBaseManager>.Instance.SyncElementData[j], ref num4))
                            {
                                for (int i = 0; i < num4; i++)
                                {
                                    int num5 = 0;
                                    string text = "Level" + elSingleton<DataBaseManager>.Instance.SyncElementData[j] + "m_rand" + i;
                                    if (elGameConfig.Get(text, ref num5))
                                    {
                                        int num7 = 0;
                                        int[] array5 = new int[12];
                                        int[] array6 = new int[12];
                                        char[] separator = new char[]
                                        {
                                            ','
                                        };
                                        char[] separator2 = new char[]
                                        {
                                            ';'
                                        };
                                        // The fragment string is split on ';' and its first piece
                                        // is skipped. Each later piece is "weight,count"; up to 12
                                        // pieces are read. int.Parse throws on a non-number, and a
                                        // piece without a comma throws IndexOutOfRangeException.
                                        string[] array7 = elSingleton<DataBaseManager>.Instance.GetLevelFragment(elSingleton<DataBaseManager>.Instance.SyncElementData[j]).Split(separator2);
                                        for (int k = 0; k + 1 < array7.Length; k++)
                                        {
                                            if (k >= 12)
                                            {
                                                break;
                                            }

                                            string[] array8 = array7[k + 1].Split(separator);
                                            // array5 holds running weight totals. For example,
                                            // pieces "10,3" and "20,5" give array5 = 10, 30 and
                                            // array6 = 3, 5.
                                            num7 += int.Parse(array8[0]);
                                            array5[k] = num7;
                                            array6[k] = int.Parse(array8[1]);
                                        }
                                        // The first slot whose running total is at least the
                                        // random value wins. With totals 10 and 30, a value of 25
                                        // picks slot 1, giving element 21 and count 5. A value
                                        // above every total adds no entry.
                                        for (int l = 0; l < 12; l++)
                                        {
                                            if (num5 <= array5[l])
                                            {
                                                packet_Sync_CS2.m_sceneElementList[num6].m_sceneId = (ushort)elSingleton<DataBaseManager>.Instance.SyncElementData[j];
                                                packet_Sync_CS2.m_sceneElementList[num6].m_rand = (byte)num5;
                                                packet_Sync_CS2.m_sceneElementList[num6].m_element = (byte)(l + 20);
                                                packet_Sync_CS2.m_sceneElementList[num6].m_elementNum = (ushort)array6[l];
                                                num6++;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Only a non-empty packet is queued and marks _updateData.
                        packet_Sync_CS2.m_sceneElementNum = (byte)num6;
                        if (packet_Sync_CS2.m_sceneElementNum > 0)
                        {
							this._updateData = true;
                            byte[] array9 = packet_Sync_CS2.PacketToByte();
                            int num8 = array9.Length;
                            byte[] array10 = new byte[num8];
                            Array.Copy(array9, array10, num8);
                            this.m_connectSendDataBuffer.Enqueue(array10);
                        }
                    }
                    // "LevelSync2001" gives how many daily entries to check, capped by the
                    // packet's list length. A missing key skips this packet.
                    int num9 = 0;
                    if (elGameConfig.Get("LevelSync" + 2001, ref num9))
                    {
                        Packet_Sync_CS packet_Sync_CS3 = new Packet_Sync_CS();
                        packet_Sync_CS3.m_dataType = 4;
                        packet_Sync_CS3.m_account = aSCIIEncoding.GetBytes(elSingleton<Player>.Instance.GetAccount());
                        packet_Sync_CS3.m_guid = elSingleton<Player>.Instance.GetGuid();
                        // Year plus month plus day is stored in every entry's m_rand field.
                        ushort num10 = (ushort)(DateTime.Now.Year + DateTime.Now.Month + DateTime.Now.Day);
                        int num11 = 0;
                        for (int m = 0; m < num9; m++)
                        {
                            if (m >= packet_Sync_CS3.m_sceneElementList.Length)
                            {
                                break;
                            }
                            
                            int num12 = -1;
                            if (elGameConfig.Get("LevelEveryOneSync" + m, ref num12))
                            {
                            }
                            int num13 = 0;
                            elGameConfig.Get("LevelEveryOneEwai" + m, ref num13);
                            // An entry is added only when both config values for that index exist
                            // and are positive. Missing keys leave num12 at -1 or num13 at 0,
                            // which skips the entry.
                            if (num12 > 0 && num13 > 0)
                            {
                                packet_Sync_CS3.m_sceneElementList[num11].m_sceneId = 2001;
                                packet_Sync_CS3.m_sceneElementList[num11].m_rand = (ushort)num10;
                                packet_Sync_CS3.m_sceneElementList[num11].m_element = (ushort)num12;
                                packet_Sync_CS3.m_sceneElementList[num11].m_elementNum = (ushort)num13;
                                num11++;
                            }
                        }
                        packet_Sync_CS3.m_sceneElementNum = (byte)num11;
                        if (packet_Sync_CS3.m_sceneElementNum > 0)
                        {
							this._updateData = true;
                            byte[] array11 = packet_Sync_CS3.PacketToByte();
                            int num14 = array11.Length;
                            byte[] array12 = new byte[num14];
                            Array.Copy(array11, array12, num14);
                            this.m_connectSendDataBuffer.Enqueue(array12);
                        }
                    }
					
                }
            }
            // The caller's own packet always goes last, after any login and sync packets queued
            // above.
            int num15 = packet_data.Length;
            byte[] array13 = new byte[num15];
            Array.Copy(packet_data, array13, num15);
            this.m_connectSendDataBuffer.Enqueue(array13);
			// A connect starts only from csNone. If the client is already connecting, the packet
			// just waits in the queue. A failed Connect drops everything queued so far, including
			// this packet.
			if (this._NetClient.m_connectState == elNetClient.ConnectState.csNone && !this.Connect(elPlatformConfig._serverIP, elPlatformConfig._serverPort, disposable))
            {
                this.m_connectSendDataBuffer.Clear();
            }
        }
    }

    /// <summary>
    /// Moves one queued packet back through Send. When connected it goes straight out. When not
    /// connected it is queued again behind the remaining entries, or behind a new login prefix if
    /// the queue became empty.
    /// </summary>
    public void SendBuffer(bool First = false)
    {
        if (this.m_connectSendDataBuffer.Count == 0)
        {
            return;
        }
        byte[] packet_data = this.m_connectSendDataBuffer.Dequeue();
        this.Send(packet_data, false, false, false, false);
    }

    public void ResetSendBuffer()
    {
    }

    public void ShowConnectMessageBox(string strTextName, elE_MESSAGEBOX_TYPE eType, Callback<elE_MESSAGEBOX_CONFIRM_TYPE> Handler = null)
    {
        // The error-step placeholder and any client error message are written into a local
        // builder. The client's message is then emptied so it is shown only once.
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        stringBuilder.Replace("{Step}", elSingleton<elNetManager>.Instance.p_iErrorStep.ToString());
        if (this._NetClient.m_strErrorMessage.Length > 0)
        {
            stringBuilder.Append("\n(");
            stringBuilder.Append(this._NetClient.m_strErrorMessage);
            stringBuilder.Append(")");
            this._NetClient.m_strErrorMessage = string.Empty;
        }
    }

    /// <summary>
    /// Order matters. The connected check first ends the connecting phase, so Dispatch runs in the
    /// same call. The state switch then acts on whatever state the timeout or the client left.
    /// </summary>
    public void Update()
    {
        if (this._NetClient.p_IsConnected)
        {
            this._bConnecting = false;
        }
        if (this._bConnecting)
        {
            // After 10 seconds without a connection, the client disconnects with step 8. A state
            // still at csConnecting becomes csFailed, so the switch below handles it in this same
            // call.
            if (Time.time - this._fConnectTime >= 10f)
            {
                this._NetClient.Disconnect(8, false, string.Empty);
                if (this._NetClient.m_connectState == elNetClient.ConnectState.csConnecting)
                    this._NetClient.m_connectState = elNetClient.ConnectState.csFailed;
            }
        }
        else
        {
            this._NetClient.Dispatch();
        }
        switch (this._NetClient.m_connectState)
        {
            case elNetClient.ConnectState.csConnecting:
                break;
            case elNetClient.ConnectState.csSuccess:
                // The wait indicator is hidden only while queued packets remain.
                if (null != this.m_connectSendDataBuffer && this.m_connectSendDataBuffer.Count > 0)
                {
                    GameManager.instance.ShowWait(false, false);
                }
				if (this._updateData)
				{
					this._updateData = false;
                	elSingleton<DataBaseManager>.Instance.DelSyncElementLevel();
                	elSingleton<DataBaseManager>.Instance.DeleteEmosync();
				}
                break;
            // Failure reports through OnStateFunction and hides the wait indicator. It then resets
            // the state to csNone so the next Send can try Connect again, and drops all queued
            // packets.
            case elNetClient.ConnectState.csFailed:
                this._ConnectFailed(elE_MESSAGEBOX_CONFIRM_TYPE.OK);
                GameManager.instance.ShowWait(false, true);
                this._NetClient.m_connectState = elNetClient.ConnectState.csNone;
                this.m_connectSendDataBuffer.Clear();
                break;
        }
    }
    /// <summary>
    /// True between a successful Connect call and the client reporting connected, a timeout, or
    /// Close.
    /// </summary>
    public bool p_bConnecting
    {
        get
        {
            return this._bConnecting;
        }
    }

    /// <summary>
    /// Reads the client's last error step, such as 9 from a failed Open or 8 from a connect
    /// timeout.
    /// </summary>
    public int p_iErrorStep
    {
        get
        {
            return this._NetClient.m_iErrorStep;
        }
    }
}
