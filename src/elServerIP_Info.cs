/// <summary>
/// Plain record of a server's name, IP address, port and state text, all set by its one
/// constructor.
/// </summary>
public class elServerIP_Info
{
    public int m_iPort = 10000;
    public string m_strServerIP = string.Empty;
    public string m_strServerName = string.Empty;
    public string m_strServerState = string.Empty;

    public elServerIP_Info(string strName, string strIP, int iPort, string strState)
    {
        m_strServerName = strName;
        m_strServerIP = strIP;
        m_iPort = iPort;
        m_strServerState = strState;
    }
}
