/*
 * Maps purchase list, store item, store result, item store, item convert and voucher server
 * packets to message objects and sends the matching requests. A recognised server packet also sets
 * m_bCloseBox to false and calls ShowWait(false, false) on GameManager.instance. Most requests
 * carry the player's guid from the Player singleton. Store purchase requests pad their text fields
 * with '\0' into fixed-length char arrays.
 */
using UnityEngine;
using FenvoBex;

public class elPacket_Handler_Purchase : elPacketHandler
{
    public elPacket_Handler_Purchase()
    {
    }

    public override elGameMessage FindPaketMessage(PacketType eType)
    {
        elGameMessage game_message = null;
        bool close_box = false;
        if (eType == PacketType.ePacketPurchaseListSC)
        {
            game_message = new elPacket_PurchaseList_Message();
        }
        else if (eType == PacketType.ePacketPurchaseStoreItemSC)
        {
            game_message = new elPacket_PurchaseStoreItem_Message();
        }
        else if (eType == PacketType.ePacketPurchaseStoreItemResultSC)
        {
            game_message = new elPacket_PurchaseStoreItemResult_Message();
        }
        else if (eType == PacketType.ePacketItemStoreSC)
        {
            game_message = new elPacket_Item_Store_Message();
        }
        else if (eType == PacketType.ePacketItemConvertSC)
        {
            game_message = new elPacket_Item_Convert_Message();
        }
        else if (eType == PacketType.ePacketApplyVoucherSC)
        {
            game_message = new elPacket_ApplyVoucher_Message();
        }

        if (game_message != null)
        {
            game_message.m_bCloseBox = close_box;
            GameManager.instance.ShowWait(false, false);
        }

        return game_message;
    }

    public void Packet_PurchaseListSend()
    {
        Debug.Log("_NET_SEND_ : Packet_PurchaseListSend");

        Packet_PurchaseList_CS sPaket = new Packet_PurchaseList_CS() { m_guid = elSingleton<Player>.Instance.GetGuid() };

        elSingleton<elNetManager>.Instance.Send(sPaket.PacketToByte(), false, true, false, false);
    }

    public void Packet_PurchaseStoreItemSend(ulong uiKey, byte usProductType, string strSignature, string strOrderId, int iResult)
    {
        Debug.Log("_NET_SEND_ : Packet_PurchaseStoreItemSend");

        Packet_PurchaseStoreItem_CS sPaket = new Packet_PurchaseStoreItem_CS();
        sPaket.m_guid = elSingleton<Player>.Instance.GetGuid();
        sPaket.m_key = uiKey;
        sPaket.m_productType = usProductType;
        // A signature of 4000 or more characters is cut to 4000 and then padded with '\0' to 4097,
        // so the array is exactly 4097 long. For example, a 10-character signature becomes those
        // 10 characters followed by 4087 nulls.
        if (strSignature.Length >= 4000)
        {
            strSignature = strSignature.Substring(0, 4000);
        }

        sPaket.m_signature = strSignature.PadRight(4097, '\0').ToCharArray();
        sPaket.m_result = (byte)iResult;
        // The order id is padded with '\0' to at least 65 characters. PadRight does not shorten a
        // longer id.
        sPaket.m_orderId = strOrderId.PadRight(65, '\0').ToCharArray();

        // The store type is the constant 2 for every request sent from here.
        sPaket.m_storeType = 2;

        elSingleton<elNetManager>.Instance.Send(sPaket.PacketToByte(), false, false, false, false);
    }

    public void Packet_PurchaseStoreItemResultSend()
    {
        Debug.Log("_NET_SEND_ : Packet_PurchaseStoreItemResultSend");

        Packet_PurchaseStoreItemResult_CS sPaket = new Packet_PurchaseStoreItemResult_CS();

        elSingleton<elNetManager>.Instance.Send(sPaket.PacketToByte(), false, false, false, false);
    }

    public void Packet_ItemStoreSend(byte _itemId, byte _itemNum)
    {
        Debug.Log("_NET_SEND_ : Packet_ItemStoreSend");

        Packet_Item_Store_CS sPaket = new Packet_Item_Store_CS() { 
            m_guid = elSingleton<Player>.Instance.GetGuid(),
            m_itemId = _itemId, 
            m_itemNum = _itemNum 
        };

        elSingleton<elNetManager>.Instance.Send(sPaket.PacketToByte(), false, false, false, false);
    }

    public void Packet_ItemConvertSend(byte _type, byte _subtype, int _Jiage)
    {
        Debug.Log("_NET_SEND_ : Packet_ItemConvertSend");

        Packet_Item_Convert_CS sPaket = new Packet_Item_Convert_CS() { 
            m_guid = elSingleton<Player>.Instance.GetGuid(),
            m_type = _type,
            m_subtype = _subtype,
            m_jiage = _Jiage
        };

        elSingleton<elNetManager>.Instance.Send(sPaket.PacketToByte(), false, false, false, false);
    }

    public void Packet_ApplyVoucherSend(byte opType)
    {
        Debug.Log("_NET_SEND_ : Packet_ApplyVoucherSend");

        Packet_ApplyVoucher_CS sPacket = new Packet_ApplyVoucher_CS() { 
            m_guid = elSingleton<Player>.Instance.GetGuid(),
            m_opType = opType
        };

        elSingleton<elNetManager>.Instance.Send(sPacket.PacketToByte(), false, false, false, false);
    }

    public void Packet_ApplyVouStartPriseSend(int start)
    {
        // Uses the START_APPLY_VOU op type and the count passed in, cast to uint. Unlike
        // Packet_ApplyVoucherSend, it passes true as Send's third argument and logs nothing.
        Packet_ApplyVoucher_CS sPacket = new Packet_ApplyVoucher_CS() { 
            m_guid = elSingleton<Player>.Instance.GetGuid(), 
            m_opType = (byte)eE_ApplyVouType.START_APPLY_VOU, 
            m_XingXingCount = (uint)start 
        };

        elSingleton<elNetManager>.Instance.Send(sPacket.PacketToByte(), false, true, false, false);
    }
}
