/*
 * Sends purchase charge requests to the server under opcode 905 and passes each 905 reply on to
 * SceneGameController.AppstroeChargResult. The constructor registers the reply handler and Release
 * removes it, so the registration lasts from construction until Release is called.
 */
using UnityEngine;

using System.Collections.Generic;

class AppStoreHelper
{
    public AppStoreHelper()
    {
        SocketManager.GetInstance().EventManager.AddMsgRecveiveRequest(905, new SocketEventManager.RecvMsgEventHandler(OnCharg), this);
    }

    void OnCharg(int receiveOP, Dictionary<string, object> msg)
    {

        SceneGameController.GetInstance().AppstroeChargResult(receiveOP, msg);
    }


    public void ChargeToServer(string productString,int pId)
    {
        // Only the empty string is rejected here, so a null product string would still be sent. A
        // sent request carries the order id and the product string.
        if (productString != string.Empty)
        {
            Dictionary<string, object> SendMsg = new Dictionary<string, object>();
            SendMsg["id"] =pId;
            SendMsg["rechargeid"] = productString;
            
            SocketController.GetInstance().SendOP(905, SendMsg, this);
        }
        else
        {
            return;
        }
      
    }

    public void Release()
    {
        SocketManager.GetInstance().EventManager.RemoveMsgRecveiveRequest(905, new SocketEventManager.RecvMsgEventHandler(OnCharg));
    }
}
