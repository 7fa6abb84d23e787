/*
 * Base for packet-type lookups; each instance registers itself with elNetManager on construction.
 */
using UnityEngine;

public class elPacketHandler
{
    public elPacketHandler()
    {
        elNetManager.AddHandler(this);
    }

    public virtual elGameMessage FindPaketMessage(FenvoBex.PacketType eType)
    {
        return null;
    }
}
