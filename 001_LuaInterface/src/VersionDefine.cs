/// <summary>
/// Build flags exposed as constant static properties: only BeUC and BeMobile return true and every
/// other flag returns false, so callers branching on them always take the same path.
/// </summary>
public class VersionDefine
{
    public static bool BeSELMELINVersion
    {
		get
		{
			return false;
		}
    }

    public static bool BeAPPStoreVersion
    {
        get
        {
            return false;
        }
    }

    public static bool BeNDUOVersion
    {
        get
        {
            return false;
        }
    }

    public static bool BeND91
    {
        get
        {
            return false;
        }
    }

    public static bool BeUC
    {
        get
        {
            return true;
        }
    }

    public static bool BeDK
    {
        get
        {
            return false;
        }
    }
	//iPhone
	public static bool BeMobile
	{
		get
		{
			return true;
		}
	}
}
