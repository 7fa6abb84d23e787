/// <summary>
/// Pairs a received packet's type number with its raw bytes.
/// </summary>
public class elNetReceiveResult
{
    public byte[] m_Data;
	public int m_iType;


    public elNetReceiveResult(int t, byte[] d)
	{
		this.m_iType = t;
		this.m_Data = d;
	}
}
