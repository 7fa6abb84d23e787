/*
 * Maps the server's time sync packet to a message object and sends the time sync request.
 */
using UnityEngine;
using FenvoBex;

public class elPacket_Handler_System : elPacketHandler
{
    public elPacket_Handler_System()
    {
    }

    public override elGameMessage FindPaketMessage(PacketType eType)
    {
        elGameMessage game_message = null;
        bool close_box = false;
        // Only ePacketSyncTimeSC is recognised; any other type returns null.
        if (eType == PacketType.ePacketSyncTimeSC)
		{
			game_message = new elPacket_TimeSync_Message();
		}

        if (game_message != null)
        {
            game_message.m_bCloseBox = close_box;
        }

        return game_message;
    }

	public void SyncTimeReq()
	{
		Debug.Log("_NET_SEND_ : SyncTimeReq");
		Packet_TimeSync_CS sPacket = new Packet_TimeSync_CS();
		elSingleton<elNetManager>.Instance.Send(sPacket.PacketToByte(), true, false, false, false);
	}
}
