/*
 * Shows short error messages through one ErrorMsgWindow, created on first use and kept in m_msg,
 * so each new message replaces any still on screen. The shorter overloads default to 1.6 seconds
 * and a zero position.
 */
using UnityEngine;

public class ErrorMsgManager {


    static ErrorMsgWindow m_msg;

    static System.Collections.Generic.List<ErrorMsgWindow> msgList = new System.Collections.Generic.List<ErrorMsgWindow>();
    public static void AddErrmsg(string msg,float time)
    {
        AddErrmsg(msg, time, Vector3.zero);
    }
    public static void AddErrmsg(string msg, float time,Vector3 position)
    {
        ErrorMsgWindow newMsg = null;
        // The window object is fetched only when m_msg is null, that is on the first call or after
        // ClearAll.
        if(m_msg == null)
        {
            GameObject tempM = ResourcesManager.GetWindowObject(WindowType.WindowType_ErrorMsgWindow);
            newMsg = tempM.GetComponent<ErrorMsgWindow>();
            m_msg = newMsg;
        }
        else
        {
        }
        m_msg.InitWithMsg(msg, time);
        // Overrides the position InitWithMsg just set: x and y come from the caller and z is
        // always -190, even on the battle panel where InitWithMsg chose -20.
        position.z = -190;
        m_msg.transform.localPosition = position;
        
    }
    public static void AddErrmsg(string msg)
    {
        AddErrmsg(msg, 1.6f);
    }
    public static void AddErrmsg(string msg, Vector3 position)
    {
        AddErrmsg(msg, 1.6f, position);
    }
    public static ErrorMsgWindow GetFreeMsg()
    {
        // Returns the first entry with bFree set, or null when none is free or the list is empty.
        foreach (ErrorMsgWindow o in msgList)
        {
            if (o.bFree)
            {
                return o;
            }
        }
        return null;
    }
    public static void ClearAll()
    {
        // Dropping m_msg makes the next AddErrmsg fetch a fresh window object.
        m_msg = null;
        msgList.Clear();
    }
}
