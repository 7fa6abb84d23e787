/// <summary>
/// Small shared enums and the callback type of the network layer.
/// </summary>
public delegate void Callback<T>(T arg);

public enum elE_MESSAGEBOX_TYPE
{
	OK,
}

public enum elE_MESSAGEBOX_CONFIRM_TYPE
{
	OK,
	CANCEL,
}

public enum elE_CONNECT_SERVER_TYPE
{
	LoadBalancer,
	LoadBalancer_Other,
}

public enum elE_BATTLE_FINISH_TYPE
{
	Normal,
}

/// <summary>
/// Op types of the apply-voucher packet. Op 2 carries a star count and claims that star prize.
/// </summary>
public enum eE_ApplyVouType
{
	START_APPLY_VOU = 2,
}

/// <summary>
/// Item ids of the acceleration books, the range of items the login reply restores.
/// </summary>
public enum ElItemType
{
	E_PRODUCT_ACCELERATION_BOOK = 0,
	E_PRODUCT_ACCELERATION_BOOK_25th = 24,
}
