/// <summary>
/// Values of elItemStoreInfo.m_state, which is a byte on the wire.
/// </summary>
public class eItemStore_State
{
	public const byte TimeLimited = 1;	// 限时
	public const byte Hot = 2;			// 热卖
}
