/*
 * Sends an item convert request and applies the server's result to the player and to the game
 * scene's win or lose dialog. The request has a fixed layout: guid, two bytes and an int. The
 * reply is always read in full, in the order guid, type1, m_optype, type2, choiceItem and gem,
 * before any branch. A type1 of 0 takes the success path; any other value only opens the no-gem
 * box in "GameScene".
 */
using System;
using UnityEngine;

namespace FenvoBex
{
	 public class Packet_Item_Convert_CS : PacketBase
	 {
		public ulong m_guid;
		/// <summary>
		/// This byte field hides PacketBase.m_type. The packet id must therefore be set and written
		/// through base.m_type, while plain m_type is the body byte.
		/// </summary>
		public byte m_type;
		public byte m_subtype;
		public int m_jiage;
		 public Packet_Item_Convert_CS()
		 {
		 	base.m_type = (ushort)PacketId.Item_Convert_C2S;
		 }
		
		 public byte[] PacketToByte()
		{
			ushort total_size = m_body_size;
			total_size += (ushort)(sizeof(ulong));	
			total_size += (ushort)(sizeof(byte));	
			total_size += (ushort)(sizeof(byte));	
			// The size is m_body_size + 8 + 1 + 1 + 4 + 4, with no variable part.
			total_size += (ushort)(sizeof(int));	
			total_size += (ushort)(sizeof(uint));	
			
		        	ByteStream stream = new ByteStream();
		        	Serialize(ref stream, total_size);
		        	Serialize(ref stream, base.m_type);
		        	Serialize(ref stream, m_guid);
		        	Serialize(ref stream, m_type);
		        	Serialize(ref stream, m_subtype);
		        	Serialize(ref stream, m_jiage);
		       		return stream.Data;
		}
	 };
	 
	 public class Packet_Item_Convert_SC : PacketBase
	 {
	 	public ulong m_guid;
		public byte m_optype;
		public Packet_Item_Convert_SC()
		{
			m_type = (ushort)PacketId.Item_Convert_S2C;
		}
		
	    	public void ByteToPacket(byte[] data)
	    	{
	        	ByteStream stream = new ByteStream(data);
	        	ushort total_size = 0;
	        	total_size = (ushort)(Deserialize(ref stream, total_size));
	        	ushort type = 0;
	        	type = (ushort)(Deserialize(ref stream, type));
			
	        	m_guid = (ulong)(Deserialize(ref stream, m_guid));
        		byte type1 = 0;
        		type1 = (byte)(Deserialize(ref stream, type1));
			m_optype = (byte)(Deserialize(ref stream, m_optype));
			byte type2 = 0;
			type2 = (byte)(Deserialize(ref stream, type2));
			int choiceItem = 0;
	        	choiceItem = (int)(Deserialize(ref stream, choiceItem));
			uint gem = 0;
	        	gem = (uint)(Deserialize(ref stream, gem));
			if(type1 == 0)
			{
				// The gem total is applied first, even outside the game scene, so a card's gem
				// prize is added to it.
				elSingleton<Player>.Instance.SetGem(gem);
				if(Application.loadedLevelName == "GameScene")
				{
					// m_optype 1 hands type2 to the win dialog. m_optype 2 treats type2 as a side,
					// 1 for ItemConvertL and 2 for ItemConvertR, passing choiceItem. Other values
					// change only the gem total.
					if(m_optype == 1)
					{	
						DlgWin dlg = GameObject.Find("dlgWin").GetComponent<DlgWin>();
						if(dlg)
						{
							dlg.ResulItem(type2);
						}
					}
					else if(m_optype == 2)
					{
						DlgLose dlg = GameObject.Find("dlgLose").GetComponent<DlgLose>();
						if(dlg && type2 == 1)
						{
							dlg.ItemConvertL(choiceItem);
						}
						else if(dlg && type2 == 2)
						{
							dlg.ItemConvertR(choiceItem);
						}  
					}	
				}
			}
			else
			{
				// The Root lookup is null-checked before the scene name is compared.
				GameObject root = GameObject.Find("Root");
				if(root != null && Application.loadedLevelName == "GameScene")
				{
					root.transform.GetComponent<InGameManager>().NoGemBox();	
				}
			}
			Debug.Log("------ Item Convert - Message .....");
	    }
	}
}
