/*
 * Keeps every packet type number in one place. PacketType lists only replies. The other three
 * enums pair requests with reply members set from PacketType, so a reply id cast to ushort from
 * any of them equals the matching PacketType value. All four enums use a ushort base, which
 * matches the ushort m_type that the packets write right after the size.
 */
namespace FenvoBex
{
	/// <summary>
	/// Packet type ids, one ushort numbering shared by the four enums below: PacketType is what
	/// the handlers dispatch replies on, and each reply id in PacketId, _NET_CMD_ and PACKETTYPE
	/// is the same number as its PacketType value. Requests take the number just below their reply.
	/// 1xx login and system, 2xx game data, 3xx shop and purchase, 4xx battle.
	/// </summary>
	public enum PacketType : ushort
	{
		/// <summary>
		/// Every reply value here is odd, and every request value in the enums below is even; for
		/// example, login reward uses 210 for the request and 211 for the reply.
		/// </summary>
		ePacketHelloSC						= 101,
		ePacketLoginSC						= 103,
		ePacketKickSC						= 105,
		/// <summary>
		/// The request for 111 is PACKET_NETCMD_TIMESYNC in _NET_CMD_, not a PacketId member.
		/// </summary>
		ePacketSyncTimeSC					= 111,

		ePacketPlayerInfoSC					= 201,
		ePacketSceneInfoSC					= 203,
		ePacketSyncSC						= 205,
		ePacketTopListSC					= 207,
		ePacketLoginRewardSC				= 211,
		ePacketMailListSC					= 221,
		ePacketMailReceiveSC				= 223,
		ePacketMailDelSC					= 225,
		ePacketMailRequestSC				= 227,
		ePacketFriendListSC					= 231,
		ePacketFriendAddSC					= 233,
		ePacketFriendDelSC					= 235,
		ePacketFriendGiveSC					= 237,

		ePacketPurchaseListSC				= 301,
		ePacketPurchaseStoreItemSC			= 303,
		ePacketPurchaseStoreItemResultSC	= 305,
		ePacketItemStoreSC					= 311,
		ePacketItemConvertSC				= 313,
		ePacketApplyVoucherSC				= 321,

		ePacketBattleInfoSC					= 401,
		ePacketBattleStartSC				= 403,
		ePacketBattleOperateSC				= 405,
		ePacketBattleFinishSC				= 407,
	}

	/// <summary>
	/// Only the _S2C members derive from PacketType; each _C2S is a literal. Renumbering a reply in
	/// PacketType therefore leaves its request behind unless the request is changed by hand.
	/// Kick_S2C has no request member.
	/// </summary>
	public enum PacketId : ushort
	{
		Hello_C2S			= 100,
		Hello_S2C			= PacketType.ePacketHelloSC,
		Login_C2S			= 102,
		Login_S2C			= PacketType.ePacketLoginSC,
		Kick_S2C			= PacketType.ePacketKickSC,

		LoginReward_C2S		= 210,
		LoginReward_S2C		= PacketType.ePacketLoginRewardSC,
		MailList_C2S		= 220,
		MailList_S2C		= PacketType.ePacketMailListSC,
		MailReceive_C2S		= 222,
		MailReceive_S2C		= PacketType.ePacketMailReceiveSC,
		MailDel_C2S			= 224,
		MailDel_S2C			= PacketType.ePacketMailDelSC,
		MailRequest_C2S		= 226,
		MailRequest_S2C		= PacketType.ePacketMailRequestSC,
		Friend_C2S			= 230,
		Friend_S2C			= PacketType.ePacketFriendListSC,
		FriendAdd_C2S		= 232,
		FriendAdd_S2C		= PacketType.ePacketFriendAddSC,
		FriendDel_C2S		= 234,
		FriendDel_S2C		= PacketType.ePacketFriendDelSC,
		FriendGive_C2S		= 236,
		FriendGive_S2C		= PacketType.ePacketFriendGiveSC,
		/// <summary>
		/// These two requests have no reply member in any enum here, and Packet_ChargeStamina_SC
		/// and Packet_ExchangeGold_SC set no m_type of their own.
		/// </summary>
		ChargeStamina_C2S	= 240,
		ExchangeGold_C2S	= 242,

		Item_Store_C2S		= 310,
		Item_Store_S2C		= PacketType.ePacketItemStoreSC,
		Item_Convert_C2S	= 312,
		Item_Convert_S2C	= PacketType.ePacketItemConvertSC,
	}

	/// <summary>
	/// No number appears in two of the four enums. A new member must keep it that way, since a
	/// reply value cast to ushort would otherwise match two meanings.
	/// </summary>
	public enum _NET_CMD_ : ushort
	{
		PACKET_NETCMD_TIMESYNC						= 110,
		PACKET_NETCMD_TIMESYNC_RE					= PacketType.ePacketSyncTimeSC,

		PACKET_NETCMD_PLAYER_INFO					= 200,
		PACKET_NETCMD_PLAYER_INFO_RE				= PacketType.ePacketPlayerInfoSC,
		PACKET_NETCMD_SCENE_INFO					= 202,
		PACKET_NETCMD_SCENE_INFO_RE					= PacketType.ePacketSceneInfoSC,
		PACKET_NETCMD_SYNC							= 204,
		PACKET_NETCMD_SYNC_RE						= PacketType.ePacketSyncSC,
		PACKET_NETCMD_TOPLIST						= 206,
		PACKET_NETCMD_TOPLIST_RE					= PacketType.ePacketTopListSC,

		PACKET_NETCMD_PURCHASE_LIST					= 300,
		PACKET_NETCMD_PURCHASE_LIST_RE				= PacketType.ePacketPurchaseListSC,
		PACKET_NETCMD_PURCHASE_STORE_ITEM			= 302,
		PACKET_NETCMD_PURCHASE_STORE_ITEM_RE		= PacketType.ePacketPurchaseStoreItemSC,
		PACKET_NETCMD_PURCHASE_STORE_ITEM_RESULT	= 304,
		PACKET_NETCMD_PURCHASE_STORE_ITEM_RESULT_RE	= PacketType.ePacketPurchaseStoreItemResultSC,
	}

	public enum PACKETTYPE : ushort
	{
		TYPE_MSG_APPLY_VOUCHER_CS		= 320,
		TYPE_MSG_APPLY_VOUCHER_SC		= PacketType.ePacketApplyVoucherSC,

		TYPE_MSG_BATTLE_INFO_CS			= 400,
		TYPE_MSG_BATTLE_INFO_SC			= PacketType.ePacketBattleInfoSC,
		TYPE_MSG_BATTLE_START_CS		= 402,
		TYPE_MSG_BATTLE_START_SC		= PacketType.ePacketBattleStartSC,
		TYPE_MSG_BATTLE_OPERATE_CS		= 404,
		TYPE_MSG_BATTLE_OPERATE_SC		= PacketType.ePacketBattleOperateSC,
		TYPE_MSG_BATTLE_FINISH_CS		= 406,
		TYPE_MSG_BATTLE_FINISH_SC		= PacketType.ePacketBattleFinishSC,
	}
}
