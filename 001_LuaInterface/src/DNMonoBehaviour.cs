/*
 * Base class for components that exchange messages with the game server. Bind registers a receive
 * handler for an op code with the shared event manager and records it per op, so OnDestroy can
 * unregister every recorded handler. SendOP routes outgoing messages. While disconnected, it
 * queues non-heartbeat messages in CommonData.lastSendData and raises OnSendWithoutConnected
 * instead of sending. While connected, it can stamp operation-log fields, sends through
 * SocketController, and then shows or closes the waiting view. The remaining helpers forward to
 * DictionaryUnity and SocketController.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DNMonoBehaviour : LGClass
{
    /// <summary>
    /// Keyed by op code, so binding the same op twice leaves only the later handler here for
    /// OnDestroy to unregister.
    /// </summary>
    private Dictionary<int, SocketEventManager.RecvMsgEventHandler> m_ReceiveEvents;
    public delegate void SendWithoutConnectedDelegate();

    /// <summary>
    /// 发送时没有连接时委托方法
    /// </summary>
    public static SendWithoutConnectedDelegate OnSendWithoutConnected;
    /// <summary>
    /// 监听方法
    /// </summary>
    /// <param name="op"></param>
    /// <param name="msgReceive"></param>
    protected void Bind(OpManager op, SocketEventManager.RecvMsgEventHandler msgReceive)
    {
        if (m_ReceiveEvents == null)
        {
            m_ReceiveEvents = new Dictionary<int, SocketEventManager.RecvMsgEventHandler>();
        }
        m_ReceiveEvents[(int)op] = msgReceive;
        SocketManager.GetInstance().EventManager.AddMsgRecveiveRequest((int)op, msgReceive, this);
    }

    protected void Bind(int op, SocketEventManager.RecvMsgEventHandler msgReceive)
    {
        Bind((OpManager)op, msgReceive);
    }
    /// <summary>
    /// 发送消息
    /// </summary>
    /// <param name="op"></param>
    /// <param name="msg"></param>
    protected void SendOP(OpManager op, Dictionary<string, object> msg = null)
    {
        // Sends with the waiting view closed. On the Windows player it then appends the message
        // JSON to socketLog.txt. When a dictionary was passed, that JSON can already include the
        // _uid and _oporder keys added by the inner call.
        SendOP(op, msg, false);
        if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            string content = "Send:" + "\n " + Json.Serialize(msg);
            content += "\n";
            TxtHelper.LogAppendToFile(content, "socketLog.txt");
        }
    }

    /// <summary>
    /// 显示动画
    /// </summary>
    /// <param name="op"></param>
    /// <param name="msg"></param>
    /// <param name="isShow"></param>
    protected void SendOP(OpManager op, Dictionary<string, object> msg, bool isShow)
    {
        // The disconnected branch runs only when a handler is registered; with no handler, the
        // send continues as though connected.
        if (!SocketManager.GetInstance().BConnected() && OnSendWithoutConnected != null)
        {
            if (op != OpManager.OP_HEARTBEAT)
            {
                // The queue keeps messages from one sender. The first message creates the list,
                // and a message from a different component clears the earlier items before it is
                // appended.
                if (CommonData.lastSendData == null)
                {
                    CommonData.lastSendData = new List<MsgSendItem>();
                    MsgSendItem msgItem = new MsgSendItem(op, msg, this);
                    CommonData.lastSendData.Add(msgItem);
                }
                else if (CommonData.lastSendData.Count > 0)
                {
                    MsgSendItem msgItem = new MsgSendItem(op, msg, this);
                    if (CommonData.lastSendData[0].msgSender != this)
                    {
                        CommonData.lastSendData.Clear();
                    }
                    CommonData.lastSendData.Add(msgItem);
                }
            }  

            OnSendWithoutConnected();
            return;
        }

        if (CommonData.opLog.IsOpen)
        {
            if (CommonData.User != null && CommonData.User.id != 0)
            {
                // The session id is built once per log session from the user id text followed by
                // whole seconds since the local 1970 epoch. For example, id 42 at 1000 seconds
                // gives "421000".
                if (CommonData.opLog.uID == null)
                {
                    System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
                    CommonData.opLog.uID = CommonData.User.id.ToString() + (int)(System.DateTime.Now - startTime).TotalSeconds;
                }
                if (msg == null)
                {
                    msg = new Dictionary<string, object>();
                }
                msg["_uid"] = CommonData.opLog.uID;
                msg["_oporder"] = CommonData.opLog.opOrder;

                // The post-increment writes the current order number into msg first and then
                // advances the counter for the next send.
                CommonData.opLog.ShowLog("Send:" + CommonData.opLog.opOrder++);

            }
            else
            {
                // Without a logged-in user (User null or id 0), the two log fields get "0" and 0.
                if (msg == null)
                {
                    msg = new Dictionary<string, object>();
                }
                msg.Add("_uid", "0");
                msg.Add("_oporder", 0);
            }
        }

        SocketController.GetInstance().SendOP((int)op, msg, this);
        // Heartbeats return before the waiting view is touched, so they neither show it nor close
        // it.
        if (op == OpManager.OP_HEARTBEAT)
        {
            return;
        }
        if (isShow)
        {
            WaitingView.Show();
        }
        else
        {
            WaitingView.Close();
        }
    }
    /// <summary>
    /// 销毁方法
    /// </summary>
    protected virtual void OnDestroy()
    {
        // Unregisters every handler recorded by Bind and then drops the map. A subclass that
        // overrides OnDestroy must call base to keep this cleanup.
        if (m_ReceiveEvents != null)
        {
            foreach (KeyValuePair<int, SocketEventManager.RecvMsgEventHandler> data in m_ReceiveEvents)
            {
                SocketManager.GetInstance().EventManager.RemoveMsgRecveiveRequest(data.Key, data.Value);
            }
        }
        m_ReceiveEvents = null;
    }

    protected void ShowConfigWindow(string content, ConfigWindowSeletDelegate selectdelegate = null)
    {
        // The text is passed as the dialog title, with content left null, so it appears in the
        // title label.
        ConfigWindow.Show(content, null, selectdelegate);
    }

    protected int GetSafeIntValue(Dictionary<string, object> dic, string key)
    {
        return DictionaryUnity.GetSafeIntValue(dic, key);
    }

    protected float GetSafeFloatValue(Dictionary<string, object> dic, string key)
    {
        return DictionaryUnity.GetSafeFloatValue(dic, key);
    }

    protected string GetSafeStringValue(Dictionary<string, object> dic, string key)
    {
        return DictionaryUnity.GetSafeStringValue(dic, key);
    }

    protected List<object> GetSafeListValue(Dictionary<string, object> dic, string key)
    {
        return DictionaryUnity.GetSafeListValue(dic, key);
    }

    protected Dictionary<string, object> GetSafeDictionaryValue(Dictionary<string, object> dic, string key)
    {
        return DictionaryUnity.GetSafeDictionaryValue(dic, key);
    }

    protected bool BReceivedOP(OpManager op)
    {
        return SocketController.GetInstance().BReceivedOP((int)op);
    }
}
