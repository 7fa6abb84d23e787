/*
 * A TCP client that resolves a host, connects, and splits the incoming byte stream into packets
 * that are then handed to the game's message system. Open resets everything through Close, starts
 * an asynchronous DNS lookup and then blocks in Connect until GetHostAddressesCallback signals
 * addressesSet. ConnectCallback starts the read loop on a thread-pool thread. ReadCallback buffers
 * bytes, cuts out whole packets and queues them under m_LockResult. Dispatch, called from the
 * caller's own thread, takes them off that queue one per call. Failures go through Disconnect,
 * which records an error step and a reconnect flag.
 */
using System.Collections.Generic;
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

using System.Security;

using UnityEngine;
using FenvoBex;

public class elNetClient
{
   private static ManualResetEvent TimeoutObject = new ManualResetEvent(false);
   private static bool IsConnectionSuccessful = false;
   public enum ConnectState
   {
       csNone,
       csConnecting,
       csSuccess,
       csFailed
   }
   /// <summary>
   /// Used both as the socket's receive buffer size and as the length of the single read buffer;
   /// the reassembly buffer holds twice this, 16384 bytes.
   /// </summary>
   private const int buffSize = 8192;
   /// <summary>
   /// Header length peeked before each packet; a packet's size field must be at least this many
   /// bytes.
   /// </summary>
   private const int headerSize = 5;
   private bool m_bIsConnected = false;
   /// <summary>
   /// Guards m_ResultQueue, which ReadCallback fills on a thread-pool thread while Dispatch empties
   /// it on the caller's thread.
   /// </summary>
   private object m_LockResult = new object();
   private Queue<elNetReceiveResult> m_ResultQueue = new Queue<elNetReceiveResult>();
   /// <summary>
   /// Keeps bytes across reads, so a packet split over two reads is rebuilt before it is parsed.
   /// </summary>
   private CircularBuffer receiveQueue = new CircularBuffer(buffSize * 2);
   private TcpClient m_ClientSocket;
   private NetworkStream m_NetworkStream;
   public string m_strErrorMessage = string.Empty;
   public bool m_bConnectFailed = false;
   public bool m_bReConnect = false;
   /// <summary>
   /// Set by Disconnect: 1 open failed, 2 send failed, 3 write completion failed, 4 reconnect
   /// declined, 5 read failed, 6 bad packet size or parse error, 7 peer closed. Close resets it to
   /// 0.
   /// </summary>
   public int m_iErrorStep = 0;

   // 타임아웃은 2로 해준다.
   private int timeoutMilesecond = 2000;

    //reconnect
    private IPAddress[] addresses;
    /// <summary>
    /// Created by Open, signalled once by GetHostAddressesCallback, and awaited by Connect so that
    /// addresses is filled before it is used.
    /// </summary>
    private WaitHandle addressesSet;
    private int port;
    
    private int failedConnectionCount = 0;

   /// <summary>
   /// Moves to csConnecting in Open and csSuccess only in ConnectCallback. It moves to csFailed on
   /// connect failures and back to csNone in Close or when a read ends the connection.
   /// </summary>
   public ConnectState m_connectState = ConnectState.csNone;

   public elNetClient()
   {
       
   }

   /// <summary>
   /// Runs on the finalizer thread, so a client that is dropped without Close still has its socket
   /// closed.
   /// </summary>
   ~elNetClient()
   {
       this.Close();
   }

   public bool p_IsConnected
   {
       get { return m_bIsConnected; }
   }

   //////////////////////////////////////////////////////////////////////////
   public System.Text.Encoding Encoding { get; set; }

   /// <summary>
   /// Returns false if the lookup cannot even start. Otherwise it returns whatever Connect returns,
   /// after Connect has waited for DNS to finish. Because Close runs first, any earlier socket,
   /// queued packets and error flags are gone before the new attempt.
   /// </summary>
   public bool Open(string hostNameOrAddress, int port, bool disposable)
   {
       Close();
       this.port = port;
       m_connectState = ConnectState.csConnecting;

       try
       {
            addressesSet = new AutoResetEvent(false);
            
            Dns.BeginGetHostAddresses(hostNameOrAddress,
                this.GetHostAddressesCallback, null);
        }
        catch (Exception e)
       {
           UnityEngine.Debug.Log("Failed to Open : " + e.Message + " address(" + hostNameOrAddress + ")");
           Disconnect(1, true, e.Message);
           m_connectState = ConnectState.csFailed;
           return false;
       }

       // disposable passes straight through: true returns as soon as the connect is started, while
       // false waits up to two seconds for it.
       return Connect(disposable);
   }

   public void Close()
   {
       UnityEngine.Debug.Log("================================ Net Close");
       m_bReConnect = false;
       m_bConnectFailed = false;
       m_iErrorStep = 0;
       m_bIsConnected = false;
       m_connectState = ConnectState.csNone;

        try
       {
            if (m_ClientSocket != null)
            {
                if (m_NetworkStream != null)
                {
                    m_NetworkStream.Close();
                }

                m_ClientSocket.Close();
            }
        }
        catch (Exception e)
       {
           UnityEngine.Debug.LogError("Net Error - Close : " + e.Message);
       }

       // Packets received but not yet dispatched are discarded, and so are the bytes of a packet
       // that was cut off, so the next connection's stream is framed from its start.
       m_ResultQueue.Clear();
       receiveQueue.Reset();
       m_ClientSocket = null;
   }

   // 접속종료시에 이 함수를 호출해 준다.. 적절한 시점에... 
   public void Disconnect(int iErrorStep, bool bReconnect, string strErrorString = "")
   {
        // Only the socket is closed here. m_connectState is left for the caller to set, and queued
        // packets stay until Close.
        if (m_ClientSocket != null)
        {
            m_ClientSocket.Close();
            m_ClientSocket = null;
            m_bIsConnected = false;
        }

        m_iErrorStep = iErrorStep;
        m_bReConnect = bReconnect;
        m_strErrorMessage = strErrorString;

        // The message must not be null, since Length is read from it; the default empty string
        // simply skips the log.
        if (strErrorString.Length > 0)
        {
            UnityEngine.Debug.Log("disconnect error : " + strErrorString);
        }
   }

   /// <summary>
   /// Moves at most one received packet per call, so the caller must call this repeatedly, for
   /// example once per frame, to drain a burst. It does nothing once Disconnect has nulled the
   /// socket, and it returns true in every case.
   /// </summary>
   public bool Dispatch()
   {
       if (m_ClientSocket != null)
       {
           elNetReceiveResult pResult = null;

           lock ( m_LockResult )
           {
                if (0 < m_ResultQueue.Count)
                {
                    pResult = (elNetReceiveResult)m_ResultQueue.Dequeue();
                }
           }

           if ( pResult != null )
           {
               elGameMessage pGameMessage = null;
               // A type that FindPaketMessage does not recognise yields null, and that packet is
               // dropped.
               pGameMessage = elNetManager.FindPaketMessage((PacketType)pResult.m_iType);
               if (pGameMessage != null)
               {
                   pGameMessage.SetData(pResult.m_Data);
                   elSingleton<elGameMessageManager>.Instance.AddMessage(pGameMessage, false);
               }
           }
       }

       return true;
   }

   
   public void Send(string data)
   {
       // Encoding must be set before this overload is used; no default is assigned.
       byte[] bytes = Encoding.GetBytes(data);
       Send(bytes);
   }

   public void Send(byte[] bytes)
   {
       // When not connected the bytes are dropped without error or queuing.
       if (p_IsConnected)
       {
           SendPacket(bytes);
       }
   }

    //////////////////////////////////////////////////////////////////////////

    void ConnectBoxYes(object sender, System.EventArgs d)
    {
        // 실패이므로 다시 접속 시도
        elSingleton<elNetManager>.Instance._NetReconnect(elE_MESSAGEBOX_CONFIRM_TYPE.OK, 3.0f);
    }

    /// <summary>
    /// Handler for declining a reconnect. It ends with error step 4 and reconnect false, and it
    /// clears the failure counter.
    /// </summary>
    void ConnectBoxNo(object sender, System.EventArgs d)
    {
        // 실패이므로 다시 접속 시도 안함.

        GameManager.instance.ShowWait(false, false);
        elSingleton<elNetManager>.Instance.ResetSendBuffer();

        Disconnect(4, false);
        failedConnectionCount = 0;
    }

    //////////////////////////////////////////////////////////////////////////
    //
    // private
   private bool Connect(bool disposable)
   {
       if (m_ClientSocket != null)
           m_ClientSocket.Close();

       // add reconnect
       if (addressesSet != null)
           addressesSet.WaitOne();

       // addresses is null when the lookup threw, and empty when the name resolved to nothing;
       // both cases fail without creating a socket.
       if (addresses == null || addresses.Length == 0)
       {
           m_connectState = ConnectState.csFailed;
           return false;
       }
       
       m_ClientSocket = new TcpClient();

       // Asks the first resolved address for a socket policy on port 843 before connecting, as
       // Unity's Security API requires on some platforms.
       Security.PrefetchSocketPolicy(addresses[0].ToString(), 843);
       
        // In this mode success or failure is known only later, through m_connectState set by
        // ConnectCallback.
        if (disposable == true)
        {
            m_ClientSocket.BeginConnect(addresses, port,
                new AsyncCallback(ConnectCallback), m_ClientSocket);

            return true;
        }

        try
       {
             var result = m_ClientSocket.BeginConnect(addresses, port,
                new AsyncCallback(ConnectCallback), m_ClientSocket); 
            // This blocks the calling thread for up to timeoutMilesecond, which is 2000 ms. On a
            // timeout the pending connect is not cancelled here.
            var success = result.AsyncWaitHandle.WaitOne(timeoutMilesecond, false);
            if (!success)
            {
                Debug.Log(String.Format(@"{0}:{1} (Connect Timeout).", addresses[0].ToString(), port.ToString()));

                m_connectState = ConnectState.csFailed;

                failedConnectionCount = 0;
                return false;

            }
            else
            {
                // EndConnect rethrows a connect failure as SocketException, which the catch below
                // turns into csFailed. csSuccess itself is set only by ConnectCallback.
                m_ClientSocket.EndConnect(result);
                failedConnectionCount = 0;
            }

        }
        catch (System.Net.Sockets.SocketException se)
       {
           Debug.LogWarning(string.Format("ReadyToConnectGameServerWidhEndPoint : {0}", se.ToString()));
           m_connectState = ConnectState.csFailed;
           return false;
       }
        catch (InvalidOperationException)
       {
           // ConnectCallback ended this connect first; its outcome stands.
       }
       return true;
   }

    /// <summary>
    /// Returns false for a null or unconnected client, or when the socket is neither writable nor
    /// readable but reports an error. Every other case counts as connected.
    /// </summary>
    private bool IsSocketConnected(TcpClient s)
    {
        if (s == null) return false;

        if (s.Connected == false) return false;

        /* pear to the documentation on Poll:
         * When passing SelectMode.SelectRead as a parameter to the Poll method it will return 
         * -either- true if Socket.Listen(Int32) has been called and a connection is pending;
         * -or- true if data is available for reading; 
         * -or- true if the connection has been closed, reset, or terminated; 
         * otherwise, returns false
         */

        // Detect if client disconnected
        if (!s.Client.Poll(-1, SelectMode.SelectWrite) && !s.Client.Poll(-1, SelectMode.SelectRead) && s.Client.Poll(-1, SelectMode.SelectError))
        {
            Debug.LogWarning("This Socket has an error.");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Like ConnectCallback, but it skips the stale-socket check and EndConnect, never sets
    /// m_connectState, and passes true to SendBuffer.
    /// </summary>
    private void ConnectCallback2(IAsyncResult result)
    {
        if (IsSocketConnected(m_ClientSocket))
        {
            m_ClientSocket.ReceiveBufferSize = buffSize;
            m_NetworkStream = m_ClientSocket.GetStream();
            var buffer = new byte[m_ClientSocket.ReceiveBufferSize];

            m_NetworkStream.BeginRead(buffer, 0, buffer.Length,
                new AsyncCallback(ReadCallback), buffer);
            m_bIsConnected = true;

            elSingleton<elNetManager>.Instance.SendBuffer(true);

            UnityEngine.Debug.Log("================================ Connected Success!");
        }
        else
        {
            UnityEngine.Debug.Log("================================ Connected Failed!");
        }
    }
    
   private void ConnectCallback(IAsyncResult result)
   {
       // The socket this connect was started on. A later Open or Disconnect that replaced or
       // dropped it has given this connect up, so its outcome no longer counts.
       TcpClient client = (TcpClient)result.AsyncState;
       if (client != m_ClientSocket)
           return;
       // A connect that failed leaves the client unconnected, so it is marked failed here before
       // EndConnect is reached.
       if (!IsSocketConnected(client))
       {
           m_connectState = ConnectState.csFailed;
           return;
       }
       try
       {
           client.EndConnect(result);
       }
       catch (System.ObjectDisposedException ode)
       {
           UnityEngine.Debug.Log("=======================ObjectDisposedException : " + result.ToString());
           m_connectState = ConnectState.csFailed;
           return;
       }
       catch (InvalidOperationException)
       {
           // Connect's own wait ended this connect first, and it succeeded.
       }
       catch (Exception e)
       {
           m_connectState = ConnectState.csFailed;
           return;
       }

       // One buffer is allocated per connection and passed as the read's state; ReadCallback
       // reuses it for every later read.
       client.ReceiveBufferSize = buffSize;
       m_NetworkStream = client.GetStream();
       var buffer = new byte[client.ReceiveBufferSize];

        m_NetworkStream.BeginRead(buffer, 0, buffer.Length,
           new AsyncCallback(ReadCallback), buffer);
        m_bIsConnected = true;

        UnityEngine.Debug.Log("================================ Connected Success!");

       m_connectState = ConnectState.csSuccess;

        // Runs after m_bIsConnected is true, so sends issued by SendBuffer are not dropped by
        // Send's connected check.
        elSingleton<elNetManager>.Instance.SendBuffer(false);
    }
   
    private void ReadCallback(IAsyncResult result)
   {
       int bytesRead = 0;
       try
       {
           // A missing stream ends the read loop without starting another read.
           if (m_NetworkStream == null)
               return;

           bytesRead = m_NetworkStream.EndRead(result);
       }
       catch (System.ObjectDisposedException ode)
       {
           UnityEngine.Debug.Log("=======================ObjectDisposedException : " + bytesRead.ToString());
           return;
       }
       catch (Exception e)
       {

           m_connectState = ConnectState.csNone;

           Disconnect(5, true, e.Message);

           return;
       }

       // Zero bytes means the peer closed the stream. This is step 7 without reconnect, and it is
       // recorded only if the connection was still up.
       if (bytesRead == 0)
       {
           if (p_IsConnected)
           {
               m_connectState = ConnectState.csNone;

               Disconnect(7, false);
           }

           UnityEngine.Debug.Log("=======================Net read = 0");
           return;
       }

        var buffer = result.AsyncState as byte[];

        try
       {
            // Cuts out as many whole packets as the buffer holds and leaves a partial one for the
            // next read. For example, 3 bytes alone stop at the header check. After 10 more
            // arrive, 13 are buffered; a header with size 12 takes out one packet and leaves 1
            // byte.
            receiveQueue.Write(buffer, bytesRead);
           while (true)
           {
               if (receiveQueue.Size < headerSize)
                   break;

               byte[] header = new byte[headerSize];
               receiveQueue.ReadOnly(header, headerSize);
                PacketBase pb = new PacketBase();
                pb.Deserialize(header);

                // A size below the header length could never consume its own header, so the
                // connection is dropped with step 6 instead of looping.
                if (pb.m_body_size < headerSize)
                {
                    Disconnect(6, true, "Invalid packet size : " + pb.m_body_size.ToString());
                    return;
                }

                // The header was only looked at, so when the rest has not arrived the whole packet
                // stays buffered for the next read.
                if (receiveQueue.Size < pb.m_body_size)
                   break;

               byte[] realData = new byte[(int)pb.m_body_size];
               receiveQueue.Read(realData,(int)pb.m_body_size);

               elNetReceiveResult pResult = new elNetReceiveResult(pb.m_type, realData);
                UnityEngine.Debug.Log("_NET_RECV_ : type(" + pb.m_type.ToString() + ") size(" + pb.m_body_size.ToString() + ")");

                lock ( m_LockResult )
                {
                    m_ResultQueue.Enqueue(pResult);
                }
           }
            
         
       }
       catch (Exception e)
       {
           Disconnect(6, true, e.Message);
           return;
       }

        // A new read is started only after a read that had no error, so every failure path above
        // also ends the read loop.
        m_NetworkStream.BeginRead(buffer, 0, buffer.Length,
            new AsyncCallback(ReadCallback), buffer);
    }

   protected void SendPacket(byte[] packet)
   {
       // The packet's first two bytes are overwritten with its total length as a UInt16 in machine
       // byte order, so callers must reserve them. The cast keeps only the low 16 bits: a
       // 70000-byte packet is labelled 4464.
       int total_packet_size = packet.Length;
        byte[] bytes = System.BitConverter.GetBytes((UInt16)total_packet_size);
        Array.Copy(bytes, 0, packet, 0, bytes.Length);

        try
       {
            m_NetworkStream.BeginWrite(packet, 0, packet.Length,
                new AsyncCallback(WriteCallback), null);
           
       }
       catch (System.ObjectDisposedException ode )
       {
           
       }
       catch (Exception exp)
       {
           Disconnect(2, true, exp.Message);
        }
   }

   /// <summary>
   /// Errors here become step 3 with reconnect, while a stream already closed by Close is ignored.
   /// </summary>
   private void WriteCallback(IAsyncResult result)
   {
       try
       {
           if (m_NetworkStream != null)
           {
               m_NetworkStream.EndWrite(result);
           }
       }
       catch (System.ObjectDisposedException ode)
       {

       }
       catch (Exception e)
       {
           Disconnect(3, true, e.Message);
        }
   }

    /// <summary>
    /// Stores the resolved addresses, or null on failure, and signals addressesSet in both cases so
    /// that Connect's wait always returns.
    /// </summary>
    private void GetHostAddressesCallback(IAsyncResult result)
    {
        try
        {
            addresses = Dns.EndGetHostAddresses(result);
        }
        catch (Exception e)
        {
            UnityEngine.Debug.Log("Failed to resolve host : " + e.Message);
            addresses = null;
        }
        ((AutoResetEvent)addressesSet).Set();
    }
}
