/// <summary>
/// Purpose of the account input view.
/// </summary>
public enum InPutAccountType
{
    InPutAccountType_Login = 0,
    InPutAccountType_Register,
    InPutAccountType_Bind,
}
