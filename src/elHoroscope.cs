/// <summary>
/// One day's horoscope as GameManager.wwwGet reads it from the web reply.
/// </summary>
public class elHoroscope
{
	public string m_constellat;	// 星座名
	public string m_dateTime;
	public string m_all;		// 综合运势 "NN%"
	public string m_color;
	public string m_health;
	public string m_love;
	public string m_money;
	public int    m_number;
	public string m_OFriend;	// 速配星座
	public string m_summary;
	public string m_work;
}
