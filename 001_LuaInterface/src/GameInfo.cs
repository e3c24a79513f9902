 

/// <summary>
/// Holds the client's version code and version string as statics, which default to 1 and "1.0".
/// Init takes both from the SDK unless beOK is already set. OnIOSSetVersion replaces the string,
/// sets beOK and raises OnVersionChanged if it has subscribers. CurrentLoginOp returns the login
/// opcode of the first SDK platform check that succeeds, otherwise the standard login op.
/// </summary>
public class GameInfo
{
    public delegate void VersionChanged();
    public static VersionChanged OnVersionChanged;
    public static bool beOK = false;
	

    public static int versionCode = 1;

    public static string versionString="1.0";

    public static void Init()
    { 
        if (beOK)
            return;

        versionCode = SDK.GetVersionCode();
       
        versionString = SDK.GetVersionString();
    }



    private static void OnIOSSetVersion(string version)
    {
        versionString = version;
        beOK = true;

        if (OnVersionChanged != null)
            OnVersionChanged();
    }

    public static OpManager CurrentLoginOp
    {
        get
        {
            if (SDK.Be91Mobile())
            {
                return OpManager.OP_LOGIM_IN_91;
            }
            else if (SDK.BeUCMobile())
            {
                return OpManager.OP_UC_LOGIN;
            }
            else if (SDK.BeDKMobile())
            {
                return OpManager.OP_DK_LOGIN;
            }

            return OpManager.OP_LOGIM_IN;
        }
    }

}
