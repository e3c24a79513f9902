using System.Collections.Generic;

/// <summary>
/// 消息分发: holds the receive handlers by op, the requests still waiting for their reply, and the
/// ops that the server pushes. Messages arrive on the socket's thread and are queued; Dispatch
/// hands them to their handlers on the main thread. A reply to op N goes to the handlers for N of
/// the sender of the oldest request for N; a push (AddAllReceiveMsg) with no request waiting goes
/// to every handler bound to it; anything else is dropped.
/// </summary>
public class SocketEventManager
{
    public delegate void RecvMsgEventHandler(int receiveOP, Dictionary<string, object> msg);

    private class HandlerItem
    {
        public RecvMsgEventHandler handler;
        public object owner;
    }

    private Dictionary<int, List<HandlerItem>> m_handlers = new Dictionary<int, List<HandlerItem>>();
    private Dictionary<int, Queue<object>> m_requests = new Dictionary<int, Queue<object>>();
    private HashSet<int> m_allReceiveOps = new HashSet<int>();
    private Queue<Dictionary<string, object>> m_received = new Queue<Dictionary<string, object>>();
    private object m_lock = new object();

    private bool m_beDebugType;

    public bool BeDebugType
    {
        get { return m_beDebugType; }
        set { m_beDebugType = value; }
    }

    public void AddMsgRecveiveRequest(int op, RecvMsgEventHandler handler, object owner)
    {
        lock (m_lock)
        {
            List<HandlerItem> list;
            if (!m_handlers.TryGetValue(op, out list))
            {
                list = new List<HandlerItem>();
                m_handlers[op] = list;
            }
            HandlerItem item = new HandlerItem();
            item.handler = handler;
            item.owner = owner;
            list.Add(item);
        }
    }

    /// <summary>
    /// 删除监听: by delegate equality (same target and method), so a new delegate of the same
    /// method removes it.
    /// </summary>
    public void RemoveMsgRecveiveRequest(int op, RecvMsgEventHandler handler)
    {
        lock (m_lock)
        {
            List<HandlerItem> list;
            if (m_handlers.TryGetValue(op, out list))
            {
                list.RemoveAll(item => item.handler == handler);
            }
        }
    }

    /// <summary>
    /// 记录请求: op was sent by sender and waits for its reply.
    /// </summary>
    public void AddNewRequest(int op, object sender)
    {
        lock (m_lock)
        {
            Queue<object> senders;
            if (!m_requests.TryGetValue(op, out senders))
            {
                senders = new Queue<object>();
                m_requests[op] = senders;
            }
            senders.Enqueue(sender);
        }
    }

    /// <summary>
    /// 服务器推送: op reaches every handler bound to it, with no request waiting.
    /// </summary>
    public void AddAllReceiveMsg(int op)
    {
        lock (m_lock)
        {
            m_allReceiveOps.Add(op);
        }
    }

    public bool BWaitingReply(int op)
    {
        lock (m_lock)
        {
            Queue<object> senders;
            return m_requests.TryGetValue(op, out senders) && senders.Count > 0;
        }
    }

    /// <summary>
    /// Called on the socket's thread with one message's JSON: it is read and queued.
    /// </summary>
    public void ProcessCommands(string json)
    {
        Dictionary<string, object> msg = MyJson.Deserialize(json) as Dictionary<string, object>;
        if (msg == null || !(msg.ContainsKey("op") && msg["op"] is int))
        {
            MyDebug.LogWarning("unknown message " + json);
            return;
        }
        lock (m_lock)
        {
            m_received.Enqueue(msg);
        }
    }

    /// <summary>
    /// On the main thread: hands each queued message to its handlers, after preliminary.
    /// </summary>
    public void Dispatch(System.Action<Dictionary<string, object>> preliminary)
    {
        while (true)
        {
            Dictionary<string, object> msg;
            List<HandlerItem> targets = new List<HandlerItem>();
            int op;
            lock (m_lock)
            {
                if (m_received.Count == 0)
                {
                    return;
                }
                msg = m_received.Dequeue();
                op = (int)msg["op"];
                List<HandlerItem> list;
                m_handlers.TryGetValue(op, out list);
                Queue<object> senders;
                if (m_requests.TryGetValue(op, out senders) && senders.Count > 0)
                {
                    object sender = senders.Dequeue();
                    if (list != null)
                    {
                        targets = list.FindAll(item => ReferenceEquals(item.owner, sender));
                    }
                }
                else if (m_allReceiveOps.Contains(op) && list != null)
                {
                    targets = new List<HandlerItem>(list);
                }
            }
            if (preliminary != null)
            {
                preliminary(msg);
            }
            foreach (HandlerItem item in targets)
            {
                try
                {
                    item.handler(op, msg);
                }
                catch (System.Exception ex)
                {
                    UnityEngine.Debug.LogException(ex);
                }
            }
        }
    }

    /// <summary>
    /// Drops the requests still waiting and the messages not yet handed on.
    /// </summary>
    public void ClearAll()
    {
        lock (m_lock)
        {
            m_requests.Clear();
            m_received.Clear();
        }
    }
}
