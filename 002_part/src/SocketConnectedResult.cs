/// <summary>
/// 连接结果: whether SocketManager.InitConnect reached the server, and what it says about it.
/// </summary>
public class SocketConnectedResult
{
    private bool m_bConnected;
    private string m_message;

    public SocketConnectedResult(bool bConnected, string message)
    {
        m_bConnected = bConnected;
        m_message = message;
    }

    public bool BConnected
    {
        get { return m_bConnected; }
    }

    public string Message
    {
        get { return m_message; }
    }
}
