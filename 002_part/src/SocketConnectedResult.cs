/// <summary>
/// 连接结果: whether SocketManager.InitConnect reached the server (its message is read by no caller).
/// </summary>
public class SocketConnectedResult
{
    private bool m_bConnected;

    public SocketConnectedResult(bool bConnected, string message)
    {
        m_bConnected = bConnected;
    }

    public bool BConnected
    {
        get { return m_bConnected; }
    }
}
