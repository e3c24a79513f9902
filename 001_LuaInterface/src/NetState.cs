/// <summary>
/// Holds one static network-connected flag. Assigning BeNetConnected a different value stores it
/// and then calls OnNetStateChange with it; assigning the current value does nothing.
/// </summary>
public class NetState
{
    static bool m_beNetConnected;

    public static NetChangeDelegate OnNetStateChange = null;
    public static bool BeNetConnected
    {
        get
        {
            return m_beNetConnected;
        }

        set
        {
            if (m_beNetConnected != value)
            {
                m_beNetConnected = value;
                if (OnNetStateChange != null)
                {
                    OnNetStateChange(m_beNetConnected);
                }
            }
        }
    }

    public delegate void NetChangeDelegate(bool beNetOn);
}
