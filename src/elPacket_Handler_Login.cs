/*
 * Handles the login stage of the connection: maps kick, hello and login server packets to message
 * objects and sends the hello and login requests. Hello carries the client version, platform type
 * and credentials, while login carries the Player account. Unlike the game and purchase handlers,
 * a matched packet here does not call ShowWait.
 */
using UnityEngine;
using System.Text;
using FenvoBex;

public class elPacket_Handler_Login : elPacketHandler
{
    public elPacket_Handler_Login()
    {
    }

    public override elGameMessage FindPaketMessage(PacketType eType)
    {
        elGameMessage game_message = null;
        bool close_box = false;
        if (eType == PacketType.ePacketKickSC)
        {
            game_message = new elPacket_Kick_Message();
        }
        else if (eType == PacketType.ePacketHelloSC)
        {
            game_message = new elPacket_Hello_Message();
        }
        else if (eType == PacketType.ePacketLoginSC)
        {
            game_message = new elPacket_Login_Message();
        }

        if (game_message != null)
        {
            game_message.m_bCloseBox = close_box;
        }

        return game_message;
    }

    public void Packet_HelloSend(string strName, string strPassword, string strUdid)
    {
        Debug.Log("_NET_SEND_ : Packet_HelloSend");

        ASCIIEncoding strEncoder = new ASCIIEncoding();
        // Name, password and udid are ASCII-encoded, so any non-ASCII character becomes '?'.
        // select_account_no is the fixed value 123456.
        Packet_Hello_CS sHelloPacket = new Packet_Hello_CS() { 
            version = elPlatformConfig._version, 
            platformType = (ushort)elPlatformConfig.PLATFORM_TYPE, 
            name = strEncoder.GetBytes(strName),
            password = strEncoder.GetBytes(strPassword),
            udid = strEncoder.GetBytes(strUdid),
            select_account_no = 123456
        };

        elSingleton<elNetManager>.Instance.Send(sHelloPacket.PacketToByte(), true, false, false, false);
    }

    public void Packet_LoginSend()
    {
        Debug.Log("_NET_SEND_ : Packet_LoginSend");

        ASCIIEncoding strEncoder = new ASCIIEncoding();
        // m_mac is the fixed string "1:2:3:4:5", not a value read from the device.
        string param = "1:2:3:4:5";
        Packet_Login_CS sLoginPacket = new Packet_Login_CS() { m_account = strEncoder.GetBytes(elSingleton<Player>.Instance.GetAccount()), m_mac = strEncoder.GetBytes(param) };
        
        elSingleton<elNetManager>.Instance.Send(sLoginPacket.PacketToByte(), true, false, true, false);
    }
}
