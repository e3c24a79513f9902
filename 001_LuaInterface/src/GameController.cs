/*
 * Sends periodic heartbeats and restores the server connection. On its first Update it sets the
 * frame rate to 30, then sends a heartbeat op at most every 20 real seconds. On iPhone, with a
 * logged-in user, regaining focus or resuming from pause calls ReConnect. ReConnect tries the
 * socket connection up to three times, then sends the login op again and re-sends
 * CommonData.lastSendData. Subclasses can override OnScreenLock, ReConnectError and
 * ReConnectSuccess.
 */
using System.Collections.Generic;

using UnityEngine;
using System.Collections.Generic;

public class GameController : DNMonoBehaviour
{
    private bool bObservertHert;

    /// <summary>
    /// Starts at 0, so the first heartbeat goes out once real time passes 20 seconds.
    /// </summary>
    private float m_lastTime = 0;

    private float m_lastGetInputTime;

    private float m_maxLockScreenTime = 180;

    private int m_reConnectNum = 0;

    protected virtual void OnScreenLock()
    {

    }

    public virtual void Update()
    {
        if (!bObservertHert)
        {
            bObservertHert = true;
            Application.targetFrameRate = 30;
        }

        // realtimeSinceStartup ignores Time.timeScale, so changes to game speed do not alter the
        // heartbeat interval.
        if (Time.realtimeSinceStartup - m_lastTime > 20)
        {
            SendOP(OpManager.OP_HEARTBEAT, null);
            m_lastTime = Time.realtimeSinceStartup;
        }
    }

    void OnApplicationQuit()
    {
        Debug.Log("OnApplicationQuit");
        // Shuts down the SDK first, then closes the socket.
        SDK.UCSDK.exitSDK();
        SocketManager.GetInstance().DisConnect();
    }

    void OnApplicationFocus(bool bFocus)
    {
        if (bFocus && Application.platform == RuntimePlatform.IPhonePlayer && CommonData.User != null)
        {
            ReConnect();
        }
    }

    void OnApplicationPause(bool bPause)
    {
        if (!bPause)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer && CommonData.User != null)
            {
                // Reset on each resume so every resume gets a full three connection attempts.
                m_reConnectNum = 0;
                if (!SocketManager.GetInstance().BConnected())
                {
                    ReConnect();
                }
            }
            // Runs on every resume, whatever the platform or connection state.
            SDK.NdPause();
        }
    }

    protected void ReConnect()
    {
        // The count goes 0 → 1 → 2 → 3 on failures. The fourth call takes the else branch, which
        // resets the count to 0 and calls ReConnectError.
        if (m_reConnectNum < 3)
        {
            if (!SocketManager.GetInstance().BConnected())
            {
                // Drops the old socket before opening a new connection to the stored server
                // address.
                SocketManager.GetInstance().DisConnect();
                SocketConnectedResult result = SocketManager.GetInstance().InitConnect(CommonData.currentIpInfo.serverIP, CommonData.currentIpInfo.port);
                if (!result.BConnected)
                {
                    m_reConnectNum++;
                    ReConnect();
                }
                else
                {
                    // One branch builds a new login dictionary; the other reuses the stored login
                    // info. Both send loginmode 0.
                    if (SDK.BeUCMobile())
                    {
                        Dictionary<string, object> loginInfo = new Dictionary<string, object>();
                        loginInfo["userid"] = "PT_SGMZ " + CommonData.User.ucId;
                        loginInfo["pwd"] = string.Empty;
                        loginInfo["devid"] = SystemInfo.deviceUniqueIdentifier;
                        loginInfo["loginmode"] = 0;
                        SendOP(OpManager.OP_LOGIM_IN, loginInfo);

                    }
                    else
                    {
                        CommonData.Login.loginInfo["loginmode"] = 0;
                        SendOP(GameInfo.CurrentLoginOp, CommonData.Login.loginInfo);
                    }

                    m_reConnectNum = 0;
                    // After login, the last sent messages go out again with their original op,
                    // payload and sender.
                    if (CommonData.lastSendData != null)
                    {
                        foreach (MsgSendItem item in CommonData.lastSendData)
                        {
                            SocketController.GetInstance().SendOP((int)item.msgOP, item.sendItemmsg, item.msgSender);
                        }
                    }
                    MyDebug.Log("ReConnect Succesfully");
                }
            }
        }
        else
        {
            m_reConnectNum = 0;
            ReConnectError();
        }
    }

    protected virtual void ReConnectError()
    {

    }

    protected virtual void ReConnectSuccess()
    {
    }
}
