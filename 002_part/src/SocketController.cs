using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 网络控制: the game's way to the socket. It sends through SocketManager, and each frame, on the
/// main thread, reports a change of the connection and hands the received messages to their
/// handlers (OnPreliminaryDealReceiveMsg first).
/// </summary>
public class SocketController : MonoBehaviour
{
    private static SocketController m_instance;

    public System.Action<Dictionary<string, object>> OnPreliminaryDealReceiveMsg;

    public event SocketManager.ErrorDealHander OnError;

    private Queue<SocketManager.SocketError> m_errors = new Queue<SocketManager.SocketError>();

    public NetState.NetChangeDelegate OnNetStateChange
    {
        get { return NetState.OnNetStateChange; }
        set { NetState.OnNetStateChange = value; }
    }

    public static SocketController GetInstance()
    {
        if (m_instance == null)
        {
            GameObject go = new GameObject("SocketController");
            DontDestroyOnLoad(go);
            m_instance = go.AddComponent<SocketController>();
            SocketManager.GetInstance().OnError += m_instance.SocketErrorHandler;
        }
        return m_instance;
    }

    private void SocketErrorHandler(SocketManager.SocketError error)
    {
        lock (m_errors)
        {
            m_errors.Enqueue(error);
        }
    }

    public void SendOP(int op, Dictionary<string, object> msg, object sender)
    {
        SocketManager.GetInstance().SendData(op, msg, sender);
    }

    /// <summary>
    /// False while a request for op waits for its reply.
    /// </summary>
    public bool BReceivedOP(int op)
    {
        return !SocketManager.GetInstance().EventManager.BWaitingReply(op);
    }

    void Update()
    {
        NetState.BeNetConnected = SocketManager.GetInstance().BConnected();
        while (true)
        {
            SocketManager.SocketError error;
            lock (m_errors)
            {
                if (m_errors.Count == 0)
                {
                    break;
                }
                error = m_errors.Dequeue();
            }
            if (OnError != null)
            {
                OnError(error);
            }
        }
        SocketManager.GetInstance().EventManager.Dispatch(msg =>
        {
            if (OnPreliminaryDealReceiveMsg != null)
            {
                OnPreliminaryDealReceiveMsg(msg);
            }
        });
    }

    void OnDestroy()
    {
        SocketManager.GetInstance().OnError -= SocketErrorHandler;
        if (m_instance == this)
        {
            m_instance = null;
        }
    }
}
