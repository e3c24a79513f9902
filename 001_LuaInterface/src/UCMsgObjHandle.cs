using UnityEngine;

/// <summary>
/// UC SDK 回调接收 (非 Android 平台, 挂在 "UCMsgObj" 上, 见 LoginMainViewScript.LGAwake)
/// </summary>
public class UCMsgObjHandle : MonoBehaviour
{
    //登录成功, 带回 sid
    void OnUCLogin(string sid)
    {
        Debug.Log("UC login sid: " + sid);
        LoginMainViewScript.GetInstance().SendUCLoginMessage(sid);
    }

    //支付结果 ("paid" / "unpaid"), 到账由服务器通知
    void OnUCPay(string result)
    {
        Debug.Log("UC pay result: " + result);
    }
}
