/// <summary>
/// How the login screen was reached.
/// </summary>
public enum LoginState
{
    LoginState_Normal = 0,
    LoginState_OtherLogin,
    LoginState_SwitchAccountLogin,
}
