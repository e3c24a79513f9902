/*
 * Keeps one TCP connection to a server and carries JSON commands over it in both directions.
 * InitConnect opens the socket, waits up to five seconds on an event that the connect callback
 * sets, and on success starts a background thread running ClientReceive. That thread cuts the byte
 * stream into packets, each led by a four-byte length that counts itself. It hands each packet
 * body to DeCompressAndDealSocket, which optionally decompresses it and splits it again into
 * length-prefixed UTF-8 strings for the SocketEventManager. SendData builds the same two-layer
 * frame in reverse, and DisConnect closes the socket, which makes the receive loop stop.
 */
using System;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

/// <summary>
/// Reached only through GetInstance because the constructor is private, so all the state below
/// belongs to that one instance and is shared by the caller's thread, the receive thread and the
/// socket callbacks.
/// </summary>
public class SocketManager
{
    private const int LENGTH16 = 2;
    private const int LENGTH32 = 4;
    /// <summary>
    /// Length of the header before every packet and every inner command; the header value includes
    /// these four bytes, so a packet of length N carries N - 4 bytes of body.
    /// </summary>
    private const int CURRENTTYPE = 4;

    /// <summary>
    /// Size of both receive buffers; m_currentBuffer's length is also the largest packet length
    /// ClientReceive accepts.
    /// </summary>
    private const int READ_BUFFER_SIZE = 1024 * 1024;

    /// <summary>
    /// Milliseconds InitConnect waits for the connect callback before reporting a timeout.
    /// </summary>
    private const int TIMEOUT = 5 * 1000;

    #region 委托
    public delegate void ConnectResultHander(SocketConnectedResult result);
    public event ConnectResultHander OnConnectResult;

    public delegate void ErrorDealHander(SocketError result);
    /// <summary>
    /// Raised from ClientReceive when its loop ends and from SendCallBackMethod on a send failure,
    /// so handlers can run on a background thread.
    /// </summary>
    public event ErrorDealHander OnError;

    public enum SocketError
    {
        SocketDisConnect,
        SocketSendWithNoConnected,
    }
    #endregion

    /// <summary>
    /// Written by CallBackMethod before it sets TimeoutObject and read by InitConnect only after
    /// the wait returns.
    /// </summary>
    private bool IsConnectionSuccessful = false;

    /// <summary>
    /// Raw bytes from Receive; unconsumed bytes from the previous pass are moved to its front and
    /// counted by nKeptLen.
    /// </summary>
    private byte[] m_readBuffer = new byte[READ_BUFFER_SIZE];
    /// <summary>
    /// Collects a packet that spans several reads, with its header at index 0.
    /// </summary>
    private byte[] m_currentBuffer = new byte[READ_BUFFER_SIZE];
    private string strMessage = string.Empty;

    // ManualResetEvent instances signal completion.
    private readonly ManualResetEvent TimeoutObject = new ManualResetEvent(false);

    /// <summary>
    /// Replaced on each InitConnect and set to null by DisConnect.
    /// </summary>
    private Socket m_client;
    private System.Threading.Thread m_thread = null;


    private static SocketManager m_socketManager;

    public bool BCompressed
    {
        get { return m_bCompressed; }
        set { m_bCompressed = value; }
    }
    /// <summary>
    /// Must match the server: it decides both whether outgoing frames are compressed and whether
    /// incoming bodies are decompressed.
    /// </summary>
    private bool m_bCompressed = true;

    private SocketEventManager m_eventManager;

    private SocketManager()
    {
        m_eventManager = new SocketEventManager();
    }

    // The call back method
    private void CallBackMethod(IAsyncResult asyncresult)
    {
        string strLog = "";
        try
        {
            IsConnectionSuccessful = false;
            Socket tcpclient = asyncresult.AsyncState as Socket;
            if (tcpclient != null)
            {
                // EndConnect throws if the connection failed, which lands in the catch and leaves
                // the flag false.
                tcpclient.EndConnect(asyncresult);
                IsConnectionSuccessful = true;
                strLog = "CallBackMethod：success";
            }
            else
            {
                IsConnectionSuccessful = false;
                strLog = "CallBackMethod：false";
            }
        }
        catch (Exception ex)
        {
            IsConnectionSuccessful = false;
            strLog = "CallBackMethod：false";
        }
        finally
        {
            // Setting the event in finally wakes InitConnect on success and failure alike, so a
            // refused connection does not wait out the whole timeout.
            TimeoutObject.Set();
            MyDebug.Log(strLog);
        }
    }


    /// <summary>
    /// Runs on the thread started by InitConnect until a read yields nothing or a bad length
    /// appears. bDispatchSuccess true means the front of m_readBuffer starts a new packet; false
    /// means a packet of protocalLen bytes is half built in m_currentBuffer with currentReceiveNum
    /// bytes so far. Each complete packet's body, without its four-byte header, goes to
    /// DeCompressAndDealSocket.
    /// </summary>
    private void ClientReceive()
    {
        Boolean bDispatchSuccess = true;
        int protocalLen = 0;

        int currentEndNum = SocketManager.CURRENTTYPE;
        int currentReceiveNum = 0;
        // the start of a packet that a read ended in, kept at the front of m_readBuffer
        int nKeptLen = 0;
        MyDebug.Log("Receive start ");
        // Taken once, so after DisConnect nulls the field this loop still calls Receive on the
        // closed socket and leaves through the catch.
        Socket client = m_client;
        while (true)
        {
            int nReceivedTotalLen;
            try
            {
                // a kept start that holds the length is dealt with before reading more
                nReceivedTotalLen = nKeptLen >= currentEndNum ? 0 : client.Receive(m_readBuffer, nKeptLen, m_readBuffer.Length - nKeptLen, 0);
            }
            catch (Exception)
            {
                // DisConnect closed the socket
                nReceivedTotalLen = 0;
            }

            // Zero bytes means the peer or DisConnect closed the socket; it ends the loop only
            // when the kept bytes are too few to read a header from.
            if (nReceivedTotalLen <= 0 && nKeptLen < currentEndNum)
            {
                MyDebug.Log("over");
                break;
            }
            // From here nReceivedTotalLen counts kept plus new bytes, all starting at index 0.
            nReceivedTotalLen += nKeptLen;
            nKeptLen = 0;

            if (bDispatchSuccess)
            {
                currentReceiveNum = 0;
                bDispatchSuccess = true;
                // The header is read in the byte order BitConverter uses on this machine and
                // includes its own four bytes.
                protocalLen = (int)(System.BitConverter.ToUInt32(m_readBuffer, 0));
                // A length shorter than its own header or longer than m_currentBuffer could not be
                // assembled, so the loop stops.
                if (protocalLen < currentEndNum || protocalLen > m_currentBuffer.Length)
                {
                    MyDebug.LogWarning("invalid packet length " + protocalLen);
                    break;
                }
                if (protocalLen == nReceivedTotalLen)
                {

                    // 只有一个完整的包
                    byte[] recDatas = new byte[nReceivedTotalLen - currentEndNum];
                    System.Array.Copy(m_readBuffer, currentEndNum, recDatas, 0, nReceivedTotalLen - currentEndNum);
                    string aa = System.Text.Encoding.UTF8.GetString(recDatas, 0, nReceivedTotalLen - currentEndNum);
                    try
                    {
                        DeCompressAndDealSocket(recDatas);
                    }
                    catch (Exception e)
                    {
                        MyDebug.Log("ProcessCommands : " + e.Message);
                    }

                    bDispatchSuccess = true;
                    continue;
                }
                else if (protocalLen < nReceivedTotalLen)
                {
                    // Several packets in one read: each pass dispatches the packet at the front
                    // and shifts the rest down. For example 30 bytes holding packets of 12 and 10
                    // plus 8 bytes of a third that is 20 long dispatch twice, then keep 8 bytes,
                    // which the next outer pass moves into m_currentBuffer without a read.
                    while (true)
                    {
                        if (nReceivedTotalLen > currentEndNum)
                        {
                            Debug.LogWarning("taotal dispatch one deal");
                            currentReceiveNum = 0;

                            protocalLen = (int)(System.BitConverter.ToUInt32(m_readBuffer, 0));
                            if (protocalLen > nReceivedTotalLen)
                            {
                                // the rest of this packet comes with the next read
                                nKeptLen = nReceivedTotalLen;
                                break;
                            }
                            if (protocalLen < currentEndNum)
                            {
                                Debug.LogWarning("invalid packet length " + protocalLen);
                                break;
                            }


                            byte[] recDatas = new byte[protocalLen - currentEndNum];
                            System.Array.Copy(m_readBuffer, currentEndNum, recDatas, 0, protocalLen - currentEndNum);
                            try
                            {

                                DeCompressAndDealSocket(recDatas);
                            }
                            catch (Exception ex)
                            {
                                Debug.LogError(ex.Message);
                            }

                            nReceivedTotalLen = nReceivedTotalLen - protocalLen;
                            // The remainder goes through a temporary array before being copied
                            // back to index 0.
                            byte[] newByte = new byte[nReceivedTotalLen];

                            System.Array.Copy(m_readBuffer, protocalLen, newByte, 0, nReceivedTotalLen);
                            // 把剩余的数据粘到前面
                            System.Array.Copy(newByte, 0, m_readBuffer, 0, nReceivedTotalLen);

                        }
                        else
                        {
                            // Four bytes or fewer remain and stay at the front as nKeptLen; fewer
                            // than four make the next pass read more after them, while exactly
                            // four are taken as a header without a read.
                            nKeptLen = nReceivedTotalLen;
                            break;
                        }
                    }
                    bDispatchSuccess = true;
                }
                else
                {
                    // 一个没接收完
                    System.Array.Copy(m_readBuffer, 0, m_currentBuffer, 0, nReceivedTotalLen);
                    // currentReceiveNum was zeroed above, so it now equals the bytes of this
                    // packet held so far.
                    currentReceiveNum += nReceivedTotalLen;
                    bDispatchSuccess = false;
                }
            }
            else
            {
                string aa = System.Text.Encoding.UTF8.GetString(m_readBuffer, 0, nReceivedTotalLen);
                Debug.Log("other" + aa);
                Debug.Log("currentReceiveNum" + currentReceiveNum);
                Debug.Log("opNum" + protocalLen);
                Debug.Log("Left " + protocalLen + " = " + (currentReceiveNum + nReceivedTotalLen));
                // Enough bytes have arrived: only the protocalLen - currentReceiveNum bytes still
                // lacking are copied, the body is dispatched, and any excess becomes kept bytes.
                // For example a 10-byte packet with 6 bytes held and 7 new copies 4, dispatches a
                // 6-byte body, and keeps 3.
                if (protocalLen <= (currentReceiveNum + nReceivedTotalLen))
                {
                    Debug.Log(currentReceiveNum.ToString());
                    System.Array.Copy(m_readBuffer, 0, m_currentBuffer, currentReceiveNum, protocalLen - currentReceiveNum);

                    Debug.Log(m_currentBuffer.Length);
                    byte[] recDatas = new byte[protocalLen - currentEndNum];
                    System.Array.Copy(m_currentBuffer, currentEndNum, recDatas, 0, protocalLen - currentEndNum);
                    try
                    {
                        DeCompressAndDealSocket(recDatas);
                    }
                    catch (Exception e)
                    {
                        MyDebug.Log("ProcessCommands : " + e.Message);
                    }
                    bDispatchSuccess = true;
                    // what follows the packet is the start of the next one
                    nKeptLen = currentReceiveNum + nReceivedTotalLen - protocalLen;
                    System.Array.Copy(m_readBuffer, protocalLen - currentReceiveNum, m_readBuffer, 0, nKeptLen);
                }
                else
                {
                    // Still incomplete: the whole read is appended and the loop waits for more.
                    System.Array.Copy(m_readBuffer, 0, m_currentBuffer, currentReceiveNum, nReceivedTotalLen);
                    currentReceiveNum += nReceivedTotalLen;
                    bDispatchSuccess = false;
                }
            }
        }

        // a test's reset (EngineHost.Reset) may have destroyed SocketController, which unsubscribes, before this thread ends
        if (OnError != null) OnError(SocketError.SocketDisConnect);
        MyDebug.Log("receive Over");
    }

    /// <summary>
    /// Turns one packet body into commands. After optional decompression the bytes hold one or more
    /// inner frames, each a four-byte length counting itself followed by UTF-8 text, and each text
    /// goes to EventManager.ProcessCommands in order; a decompressed body with frames of 12 and 10
    /// bytes yields commands of 8 and 6 bytes.
    /// </summary>
    void DeCompressAndDealSocket(byte[] recDatas)
    {
        #region 得到字符长度
        int currentEndNum = SocketManager.CURRENTTYPE;
        #endregion

        if (BCompressed == true)
        {
            recDatas = CompressHelper.DeCompressToBytes(recDatas);
        }
        else
        {
            int nStrLen = recDatas.Length;
            byte[] strDatas = new byte[nStrLen];
            System.Array.Copy(recDatas, 0, strDatas, 0, nStrLen);
            recDatas = strDatas;
        }
        // A null from decompression drops the whole packet.
        if (recDatas == null)
        {
            MyDebug.LogWarning("DeCompress datas is null");
            return;
        }

        int currentIndex = 0;

        while (true)
        {
            // Fewer than four bytes left cannot hold a header, so they are ignored.
            if (currentIndex >= recDatas.Length - 1 || recDatas.Length - currentIndex < currentEndNum)
            {
                return;
            }

            // 一个新的完整包
            byte[] newCompletePackage = new byte[recDatas.Length - currentIndex];

            // The rest of the data is copied on each pass, so the header is always read at index 0
            // of the copy.
            System.Array.Copy(recDatas, currentIndex, newCompletePackage, 0, recDatas.Length - currentIndex);

            int tempLen = 0;
            if (currentEndNum == 2)
            {
                System.UInt16 tempLen16 = 0;
                tempLen16 = System.BitConverter.ToUInt16(newCompletePackage, 0);
                tempLen = tempLen16;
            }
            else if (currentEndNum == 4)
            {
                System.UInt32 tempLen32 = System.BitConverter.ToUInt32(newCompletePackage, 0);
                tempLen = (int)tempLen32;
            }

            // A length below the header size or past the end of the data stops parsing; frames
            // already passed on stay handled.
            if (tempLen < currentEndNum || tempLen > newCompletePackage.Length)
            {
                MyDebug.LogWarning("invalid package length " + tempLen);
                return;
            }

            // Moves to the next inner frame, which starts right after this one.
            currentIndex += tempLen;
            string strNewPackage = System.Text.Encoding.UTF8.GetString(newCompletePackage, currentEndNum, tempLen - currentEndNum);

            EventManager.ProcessCommands(strNewPackage);
        }
    }

    /// <summary>
    /// Clears m_eventManager through ClearAll and then closes the socket; the same instance can
    /// connect again through InitConnect.
    /// </summary>
    public void ResetAll()
    {
        m_eventManager.ClearAll();
        DisConnect();
    }

    /// <summary>
    /// Creates the single instance on the first call and returns that same one afterwards.
    /// </summary>
    public static SocketManager GetInstance()
    {
        if (m_socketManager == null)
            m_socketManager = new SocketManager();

        return m_socketManager;
    }

    /// <summary>
    /// Wraps the same field ResetAll and SendData use; the setter replaces the target of incoming
    /// commands and of AddNewRequest.
    /// </summary>
    public SocketEventManager EventManager
    {
        get { return m_eventManager; }
        set { m_eventManager = value; }
    }
    /// <summary>
    /// Blocks the caller for up to TIMEOUT and starts the receive thread only when the callback
    /// reported success within the wait. A failed connect and a timeout both report "Time Out", and
    /// an exception, such as from an address IPAddress.Parse rejects, returns its text; each
    /// failure path calls DisConnect first.
    /// </summary>
    public SocketConnectedResult InitConnect( string sNetIP,int iPORT_NUM)
    {
        SocketConnectedResult sResult;
        string str = "";
        bool bResult = true;

        // A missing SocketController is only logged; the connection is still attempted.
        if (SocketController.GetInstance() == null)
        {
            Debug.LogError("create socket error");
        }
        try
        {
            m_client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            IPAddress address = IPAddress.Parse(sNetIP);
            IPEndPoint epNew = new IPEndPoint(address, iPORT_NUM);

            // Set the event to nonsignaled state.
            TimeoutObject.Reset();
            // Resetting the event just above keeps a Set from an earlier attempt from ending this
            // wait early.
            m_client.BeginConnect(epNew, new AsyncCallback(CallBackMethod), m_client);

            // Wait until the callback signals.
            if (TimeoutObject.WaitOne(SocketManager.TIMEOUT, false))
            {
                if (IsConnectionSuccessful)
                {
                    m_thread = new Thread(ClientReceive);
                    m_thread.Start();
                    bResult = true;
                    str = "success";
                    MyDebug.Log(str);
                }
                else
                {
                    bResult = false;
                    str = "Time Out";
                    MyDebug.Log(str);
                    DisConnect();
                }
            }
            else
            {
                bResult = false;
                str = "Time Out";
                MyDebug.Log(str);
                DisConnect();
            }
            sResult = new SocketConnectedResult(bResult, str);
            return sResult;
        }
        catch (Exception ex)
        {
            bResult = false;
            str = ex.ToString();
            DisConnect();
            sResult = new SocketConnectedResult(bResult, str);
            return sResult;
        }
    }

     
    /// <summary>
    /// Serializes msg with op added, wraps it in two frames and sends it asynchronously, then
    /// records op and par with the event manager. With a null msg and op 5 the JSON is 8 bytes, the
    /// inner header holds 12, and without compression the outer header holds 16 for a 16-byte
    /// frame.
    /// </summary>
    public void SendData(int op,Dictionary<string, object> msg,object par)
    {
        string jMsg;

        if(msg == null)
        {
            jMsg = "{\"op\":" + op + "}";
            MyDebug.Log(jMsg);
        }
        else
        {
            // Writes into the caller's dictionary, overwriting any "op" already there.
            msg ["op"] = op;
            jMsg = MyJson.Serialize(msg);
            MyDebug.Log(jMsg);
        }

        if (BConnected())
        {
            int currentEndNum = SocketManager.CURRENTTYPE;
            byte[] recDatas = System.Text.Encoding.UTF8.GetBytes(jMsg);
            int nStrLen = recDatas.Length;
            // Inner header: text length plus four, the form DeCompressAndDealSocket parses.
            byte[] nStrLenData = System.BitConverter.GetBytes((UInt32)(nStrLen + currentEndNum));

            byte[] nStrLenComData = new byte[nStrLenData.Length + recDatas.Length];
            System.Array.Copy(nStrLenData, 0, nStrLenComData, 0, nStrLenData.Length);
            System.Array.Copy(recDatas, 0, nStrLenComData, nStrLenData.Length, recDatas.Length);


            // 压缩
            byte[] readyToSentDatas;
            if (BCompressed == true)
            {
                readyToSentDatas = CompressHelper.Compress(nStrLenComData);
            }
            else
            {
                readyToSentDatas = nStrLenComData;
            }

            // A null from compression drops the message without sending it or recording the
            // request.
            if (readyToSentDatas == null)
            {
                return;
            }

            // 加头
            int readyToSentLen = readyToSentDatas.Length;
            // Outer header: payload length plus four, the form ClientReceive reads.
            byte[] readyToSentLenData = System.BitConverter.GetBytes((UInt32)(readyToSentLen + currentEndNum));
            byte[] readyToSentData = new byte[readyToSentLenData.Length + readyToSentDatas.Length];
            System.Array.Copy(readyToSentLenData, 0, readyToSentData, 0, readyToSentLenData.Length);
            System.Array.Copy(readyToSentDatas, 0, readyToSentData, readyToSentLenData.Length, readyToSentDatas.Length);


            m_client.BeginSend(readyToSentData, 0, readyToSentData.Length, 0,
                               new AsyncCallback(SendCallBackMethod), m_client);



            // Recorded as soon as BeginSend starts, whether or not the send later completes.
            m_eventManager.AddNewRequest(op,par);
        }
        else
        {
            // Not connected: the socket is closed and nothing is sent or recorded.
            DisConnect();
            MyDebug.Log("no connect");
        }
    }

    /// <summary>
    /// Completes the send on a callback thread. An ObjectDisposedException means the socket was
    /// already closed, so it only cleans up; any other failure raises OnError before closing.
    /// </summary>
    private void SendCallBackMethod(IAsyncResult asyncresult)
    {
        try
        {
            Socket tcpclient = (Socket)asyncresult.AsyncState;
            int bytesSent = tcpclient.EndSend(asyncresult);
        }
        catch(ObjectDisposedException e)
        {
            Debug.Log("socket Disconnect");
            DisConnect();
            return;
        }
        catch (Exception)
        {
            OnError(SocketError.SocketDisConnect);
            DisConnect();
            Debug.Log("Send Error");
            return;
        }
        finally
        {
        }
    }

    /// <summary>
    /// Socket.Connected reflects the last completed operation, so this can stay true until a send
    /// or receive fails.
    /// </summary>
    public bool BConnected()
    {
        return (m_client != null) && m_client.Connected;
    }

    /// <summary>
    /// Each field is checked for null, so calling it when already disconnected does nothing.
    /// </summary>
    public void DisConnect()
    {
        try
        {
            if (m_client != null)
            {
                // closing the socket ends the receive thread
                m_client.Close();
                m_client = null;
            }
            // Only the reference is dropped; the thread is not joined and ends on its own once its
            // Receive fails.
            if ((m_thread != null) && (m_thread.IsAlive))
            {
                m_thread = null;
            }
        }
        catch (Exception ex)
        {
            // If Close throws, the field is still cleared so BConnected returns false.
            m_client = null;
        }
    }
}
