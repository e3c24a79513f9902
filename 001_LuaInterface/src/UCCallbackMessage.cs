/// <summary>
/// UC SDK 回调接收 (Android 平台, 挂在 "Main Camera" 上, 见 LoginMainViewScript.LGAwake): the same
/// callbacks as UCMsgObjHandle.
/// </summary>
public class UCCallbackMessage : UCMsgObjHandle
{
}
