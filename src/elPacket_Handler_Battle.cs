/*
 * Turns battle packet types from the server into game messages and builds outgoing battle
 * requests. Each request is sent through elNetManager.Send, so it is queued behind a login when no
 * connection exists. Every send here passes bShowBox, except _Send_FinishBattleReq whose bShow
 * decides it, so a wait indicator appears until the connection logic hides it.
 */
using FenvoBex;
using UnityEngine;

public class elPacket_Handler_Battle : elPacketHandler
{
    /// <summary>
    /// Returns null for types not listed here, so elNetManager.FindPaketMessage moves on to the
    /// next registered handler.
    /// </summary>
    public override elGameMessage FindPaketMessage(PacketType eType)
    {
        elGameMessage elGameMessage = null;
        bool flag = false;
        switch (eType)
        {
            case PacketType.ePacketBattleInfoSC:
                elGameMessage = new elPacket_Battle_Info_Message();
                break;
            case PacketType.ePacketBattleStartSC:
                elGameMessage = new elPacket_Battle_Start_Message();
                break;
			case PacketType.ePacketBattleOperateSC:
				elGameMessage = new elPacket_Battle_Operate_Message();
                break;
            case PacketType.ePacketBattleFinishSC:
                elGameMessage = new elPacket_Battle_Finish_Message();
                // Only the finish message is flagged to close the box; the other three keep
                // m_bCloseBox false.
                flag = true;
                break;
        }
        if (elGameMessage != null)
        {
            elGameMessage.m_bCloseBox = flag;
        }
        return elGameMessage;
    }
    public bool CheckStartBattle(int iPlanet, int iMission, bool bShowMessageBox = true)
    {
		return false;
    }

    /// <summary>
    /// The base constructor still runs and adds this instance to elNetManager's handler list.
    /// </summary>
    public elPacket_Handler_Battle()
    {
    }

    public void Packet_BattleCreateSend()
    {
        Debug.Log("_NET_SEND_ : Packet_BattleCreateSend");
        // No m_opType is set here, so the packet keeps its field's default, unlike the info, join
        // and exit sends which use 1, 2 and 3.
        Packet_Battle_Info_CS packet_Battle_Info_CS = new Packet_Battle_Info_CS();
        packet_Battle_Info_CS.m_guid = elSingleton<Player>.Instance.GetGuid();
        packet_Battle_Info_CS.m_owner = 2241972928613uL;
        elSingleton<elNetManager>.Instance.Send(packet_Battle_Info_CS.PacketToByte(), false, true, false, false);
    }

    public void Packet_BattleInfoSend()
    {
        Debug.Log("_NET_SEND_ : Packet_BattleInfoSend");
        Packet_Battle_Info_CS packet_Battle_Info_CS = new Packet_Battle_Info_CS();
        packet_Battle_Info_CS.m_guid = elSingleton<Player>.Instance.GetGuid();
        packet_Battle_Info_CS.m_owner = 2241972928613uL;
        packet_Battle_Info_CS.m_opType = 1;
        elSingleton<elNetManager>.Instance.Send(packet_Battle_Info_CS.PacketToByte(), false, true, false, false);
    }

    public void Packet_BattleJoinSend()
    {
        Debug.Log("_NET_SEND_ : Packet_BattleJoinSend");
        Packet_Battle_Info_CS packet_Battle_Info_CS = new Packet_Battle_Info_CS();
        packet_Battle_Info_CS.m_guid = elSingleton<Player>.Instance.GetGuid();
        packet_Battle_Info_CS.m_owner = 2241972928613uL;
        packet_Battle_Info_CS.m_opType = 2;
        elSingleton<elNetManager>.Instance.Send(packet_Battle_Info_CS.PacketToByte(), false, true, false, false);
    }

    public void Packet_BattleExitSend()
    {
        Debug.Log("_NET_SEND_ : Packet_BattleExitSend");
        Packet_Battle_Info_CS packet_Battle_Info_CS = new Packet_Battle_Info_CS();
        packet_Battle_Info_CS.m_guid = elSingleton<Player>.Instance.GetGuid();
        packet_Battle_Info_CS.m_owner = 2241972928613uL;
        packet_Battle_Info_CS.m_opType = 3;
        elSingleton<elNetManager>.Instance.Send(packet_Battle_Info_CS.PacketToByte(), false, true, false, false);
    }

    /// <summary>
    /// Sends only when CheckStartBattle returns true. The casts truncate: planet, grade, continent
    /// and buff key keep their low 16 bits, and mission its low 8 bits, so a mission of 300 is sent
    /// as 44.
    /// </summary>
    public void Packet_StartBattleReq(int iPlanet, int iMission, int iConsume, int Grade, int ContinentIndex, bool bShowMessageBox = true, int iTimeAttackSelectBuffKey = 0)
    {
        if (this.CheckStartBattle(iPlanet, iMission, bShowMessageBox))
        {
		Debug.Log("_NET_SEND_ : Packet_Battle_Start_CS _iPlanet(" + iPlanet.ToString() + ") _iMission(" + iMission.ToString() + ")");
		Packet_Battle_Start_CS packet_Battle_Start_CS = new Packet_Battle_Start_CS();
		packet_Battle_Start_CS.planet = (ushort)iPlanet;
		packet_Battle_Start_CS.mission = (byte)iMission;
        packet_Battle_Start_CS.consume = iConsume;
		packet_Battle_Start_CS.select_buff_key = (ushort)iTimeAttackSelectBuffKey;
        packet_Battle_Start_CS.continent_grade = (ushort)Grade;
        packet_Battle_Start_CS.continent = (ushort)ContinentIndex;
		elSingleton<elNetManager>.Instance.Send(packet_Battle_Start_CS.PacketToByte(), false, true, false, false);
        }
    }

	/// <summary>
	/// Takes the operation code from the caller and sends an operate packet rather than an info
	/// packet, unlike the parameterless overload.
	/// </summary>
	public void Packet_BattleInfoSend(byte _opType)
	{
        Debug.Log("_NET_SEND_ : Packet_BattleInfoSend");
        Packet_Battle_Operate_CS packet_Battle_Info_CS = new Packet_Battle_Operate_CS();
        packet_Battle_Info_CS.m_guid = elSingleton<Player>.Instance.GetGuid();
        packet_Battle_Info_CS.m_owner = 2241972928613uL;
        packet_Battle_Info_CS.m_opType = _opType;
        elSingleton<elNetManager>.Instance.Send(packet_Battle_Info_CS.PacketToByte(), false, true, false, false);
    }

    public void Packet_FinishBattleReq(bool bGiveUp = false, elE_BATTLE_FINISH_TYPE eFinishType = elE_BATTLE_FINISH_TYPE.Normal)
    {
    }

    /// <summary>
    /// bShow is passed through as bShowBox, so it controls whether the wait indicator appears.
    /// eFinishType is not written to the packet.
    /// </summary>
    private void _Send_FinishBattleReq(bool bShow = true, bool bGiveup = false, elE_BATTLE_FINISH_TYPE eFinishType = elE_BATTLE_FINISH_TYPE.Normal)
    {
        Debug.Log("_NET_SEND_ : Packet_Battle_Finish_CS");
        Packet_Battle_Finish_CS packet_Battle_Finish_CS = new Packet_Battle_Finish_CS();
        packet_Battle_Finish_CS.bGiveup = bGiveup;
        elSingleton<elNetManager>.Instance.Send(packet_Battle_Finish_CS.PacketToByte(), false, bShow, false, false);
    }
}
