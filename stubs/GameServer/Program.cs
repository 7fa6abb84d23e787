// Stand-in for the game's server, which can't be had. It is not a rebuilt server: it listens on
// 127.0.0.1 at elPlatformConfig._serverPort (GAME_SERVER_PORT, default 7000) and answers each
// request of the client's network layer (src/FenvoBex, src/el*.cs) with one reply of the type the
// client's handlers dispatch on, laid out as that reply's ByteToPacket reads it. Replies are
// computed from the request and a small in-memory state per player (items with gems, gold and
// stamina, mails, friends, level scores, star prizes, daily login reward), lost when it stops.
// Frames both ways: [u16 total length][u16 type][body], little-endian; strings are u16 + UTF-8.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using FenvoBex;

class Mail
{
	public ushort Id;
	public string Sender;
	public DateTime Sent;
	public List<(byte item, ushort num)> Attach = new List<(byte, ushort)>();
}

class PlayerState
{
	public ulong Guid;
	public string Account, Name = string.Empty;
	public byte Constella;
	public ushort Level;                    // highest level reached, shown in friend lists
	public uint[] Items = new uint[32];     // item ids as the client's: 9 gold, 10 gems, 11 stamina, 20-31 fragments
	public Dictionary<ushort, uint> Scores = new Dictionary<ushort, uint>();   // level id -> best score
	public List<Mail> Mails = new List<Mail>();
	public List<ulong> Friends = new List<ulong>();
	public HashSet<uint> StarPrizes = new HashSet<uint>();
	public HashSet<(ushort, ushort)> FragmentDrops = new HashSet<(ushort, ushort)>();
	public byte RewardDays;
	public DateTime LastReward;
	public ushort NextMailId = 1;
	public bool Npc;
}

class Program
{
	static readonly object Lock = new object();
	static readonly Dictionary<ulong, PlayerState> Players = new Dictionary<ulong, PlayerState>();
	static ulong nextGuid = 10001;

	// Shop (item store op 0): item -> gem price per piece. Stamina 11/17 and the skill item 19
	// are bought through the same request but are not listed.
	static readonly Dictionary<byte, uint> Prices = new Dictionary<byte, uint>
	{
		{ 1, 10 }, { 2, 12 }, { 3, 15 }, { 4, 10 }, { 5, 12 }, { 6, 15 }, { 7, 20 }, { 8, 20 }, { 18, 25 },
		{ 11, 5 }, { 17, 10 }, { 19, 10 },
	};
	static readonly byte[] ShopList = { 1, 2, 3, 4, 5, 6, 7, 8, 18 };
	// Star prizes: stars -> (item, count).
	static readonly Dictionary<uint, (byte item, ushort num)> StarTiers = new Dictionary<uint, (byte, ushort)>
	{
		{ 6, (9, 200) }, { 12, (10, 5) }, { 18, (19, 1) },
	};
	// Gem products: id -> (price text, gems).
	static readonly (string price, uint gems)[] Products = { ("6", 60), ("30", 300), ("68", 680), ("128", 1280), ("328", 3280) };

	static void Main()
	{
		string[] names = { "Lily", "Tom", "Mia", "Leo", "Zoe", "Max" };
		for (int i = 0; i < names.Length; i++)
		{
			var npc = new PlayerState { Guid = 9001 + (ulong)i, Name = names[i], Account = names[i], Constella = (byte)(i * 5 % 12), Level = (ushort)(8 + i * 7), Npc = true };
			for (ushort g = 1; g <= npc.Level; g++)
				npc.Scores[g] = npc.Scores[(ushort)(g + 1000)] = npc.Scores[(ushort)(g + 2000)] = (uint)(1000 + (npc.Guid * 7919 + g * 104729UL) % 9000);
			Players[npc.Guid] = npc;
		}
		var listener = new TcpListener(IPAddress.Loopback, elPlatformConfig._serverPort);
		listener.Start();
		Console.WriteLine("GameServer listening on 127.0.0.1:" + elPlatformConfig._serverPort);
		while (true)
		{
			TcpClient client = listener.AcceptTcpClient();
			new Thread(() => Serve(client)) { IsBackground = true }.Start();
		}
	}

	static void Serve(TcpClient client)
	{
		PlayerState session = null;
		try
		{
			using (client)
			using (NetworkStream stream = client.GetStream())
			{
				byte[] head = new byte[4];
				while (ReadFull(stream, head))
				{
					int length = BitConverter.ToUInt16(head, 0);
					ushort type = BitConverter.ToUInt16(head, 2);
					byte[] body = new byte[Math.Max(length - 4, 0)];
					if (!ReadFull(stream, body))
						break;
					byte[] reply;
					lock (Lock)
						reply = Handle(type, new BinaryReader(new MemoryStream(body)), ref session);
					if (reply != null)
						stream.Write(reply, 0, reply.Length);
					Console.WriteLine("recv " + type + " (" + length + " B) -> " + (reply == null ? "no reply" : "reply " + BitConverter.ToUInt16(reply, 2) + " (" + reply.Length + " B)"));
				}
			}
		}
		catch (Exception e)
		{
			Console.WriteLine("connection closed: " + e.Message);
		}
	}

	static bool ReadFull(Stream stream, byte[] buffer)
	{
		for (int read = 0, n; read < buffer.Length; read += n)
			if ((n = stream.Read(buffer, read, buffer.Length - read)) == 0)
				return false;
		return true;
	}

	static string ReadStr(BinaryReader r) { return Encoding.UTF8.GetString(r.ReadBytes(r.ReadUInt16())); }

	static void WriteStr(BinaryWriter w, string s) { byte[] b = Encoding.UTF8.GetBytes(s); w.Write((ushort)b.Length); w.Write(b); }

	static byte[] Reply(PacketType type, Action<BinaryWriter> body)
	{
		var ms = new MemoryStream();
		var w = new BinaryWriter(ms);
		w.Write((ushort)0);
		w.Write((ushort)type);
		body(w);
		byte[] bytes = ms.ToArray();
		BitConverter.GetBytes((ushort)bytes.Length).CopyTo(bytes, 0);
		return bytes;
	}

	static PlayerState NewPlayer(string account)
	{
		var p = new PlayerState { Guid = nextGuid++ };
		p.Account = account == string.Empty || account == elPlatformConfig.DEF_USER_NAME ? "player" + p.Guid : account;
		p.Items[9] = 1000;
		p.Items[10] = 100;
		p.Items[11] = 5;
		p.Friends.AddRange(new ulong[] { 9001, 9002 });
		AddMail(p, "System", (10, 20), (1, 2));
		AddMail(p, "Lily", (11, 2));
		Players[p.Guid] = p;
		return p;
	}

	static void AddMail(PlayerState p, string sender, params (byte, ushort)[] attach)
	{
		var mail = new Mail { Id = p.NextMailId++, Sender = sender, Sent = DateTime.UtcNow };
		mail.Attach.AddRange(attach);
		p.Mails.Add(mail);
	}

	static void AddItem(PlayerState p, byte item, uint num)
	{
		if (item < 32)
			p.Items[item] = item >= 20 ? Math.Min(p.Items[item] + num, 999) : p.Items[item] + num;
	}

	static (byte item, ushort num)[] DayReward(int day)
	{
		var rewards = new (byte, ushort)[][] { new (byte, ushort)[] { (9, 200) }, new (byte, ushort)[] { (11, 2) }, new (byte, ushort)[] { (10, 5) }, new (byte, ushort)[] { (9, 300), ((byte)(1 + day / 7 % 8), 1) } };
		return rewards[(day - 1) % rewards.Length];
	}

	static void WriteReward(BinaryWriter w, byte index, IList<(byte item, ushort num)> items)
	{
		w.Write(index);
		w.Write((byte)items.Count);
		foreach (var (item, num) in items) { w.Write(item); w.Write(num); }
	}

	static void WriteStoreInfo(BinaryWriter w, byte item, uint stack, byte expendType, uint expendValue, byte isShow)
	{
		w.Write(item); w.Write(item); w.Write(item);   // item, name and description ids
		w.Write((byte)0);                              // state: normal
		w.Write(stack); w.Write(expendType); w.Write(expendValue);
		w.Write(expendValue);                          // sale price
		w.Write(isShow);
		w.Write(0u); w.Write(0u);                      // begin and end time
	}

	// Exchange offer for fragment 20 + k: 10 fragments for an item.
	static (byte item, ushort num) ExchangeOffer(int k) { return ((byte)(1 + k % 8), (ushort)(1 + k / 8)); }

	static IEnumerable<PlayerState> TopPlayers(PlayerState me, byte op)
	{
		return op == 1 ? me.Friends.Where(Players.ContainsKey).Select(g => Players[g]).Append(me) : Players.Values;
	}

	static byte[] Handle(ushort type, BinaryReader r, ref PlayerState session)
	{
		PlayerState session0 = session;
		Func<ulong, PlayerState> who = guid => Players.TryGetValue(guid, out var p) && !p.Npc ? p : session0 ?? NewPlayer(string.Empty);
		switch (type)
		{
		case (ushort)PacketId.Login_C2S:
		{
			string account = ReadStr(r);
			PlayerState p = Players.Values.FirstOrDefault(q => !q.Npc && q.Account == account && account != elPlatformConfig.DEF_USER_NAME);
			bool first = p == null;
			session = p = p ?? NewPlayer(account);
			// The item list restores the items the client takes from it (ids 0-24, ElItemType):
			// those held, but gems and stamina (10, 11, 17), which have their own fields.
			var items = Enumerable.Range(0, 25).Where(i => p.Items[i] > 0 && i != 10 && i != 11 && i != 17).ToList();
			return Reply(PacketType.ePacketLoginSC, w =>
			{
				w.Write(0x4001); w.Write(p.Guid); w.Write((byte)(first ? 1 : 0)); w.Write(p.Constella);
				WriteStr(w, p.Account); WriteStr(w, p.Name);
				w.Write(p.Items[10]); w.Write(p.Items[9]); w.Write((byte)Math.Min(p.Items[11], 255u)); w.Write((byte)0);
				w.Write(p.RewardDays); w.Write((byte)items.Count);
				foreach (int i in items) { w.Write((uint)i); w.Write((byte)i); w.Write((ushort)Math.Min(p.Items[i], 65535u)); w.Write(0u); w.Write(0u); }
			});
		}
		case (ushort)PacketId.Hello_C2S:
		{
			r.ReadUInt32(); r.ReadUInt16();
			string name = ReadStr(r);
			PlayerState p = session = session ?? NewPlayer(name);
			return Reply(PacketType.ePacketHelloSC, w => { w.Write(p.Guid); w.Write(0x4001); WriteStr(w, p.Account); });
		}
		case (ushort)_NET_CMD_.PACKET_NETCMD_PLAYER_INFO:
		case (ushort)_NET_CMD_.PACKET_NETCMD_SCENE_INFO:
		{
			r.ReadUInt32(); r.ReadUInt16(); ReadStr(r); ReadStr(r); ReadStr(r);
			PlayerState p = who(r.ReadUInt64());
			if (type == (ushort)_NET_CMD_.PACKET_NETCMD_SCENE_INFO)
				return Reply(PacketType.ePacketSceneInfoSC, w =>
				{
					var scores = p.Scores.Take(255).ToList();
					w.Write(p.Guid); w.Write(p.Level); w.Write((byte)scores.Count);
					foreach (var s in scores) { w.Write(s.Key); w.Write(s.Value); }
				});
			return Reply(PacketType.ePacketPlayerInfoSC, w =>
			{
				w.Write(p.Guid); w.Write(p.Constella); WriteStr(w, p.Account); WriteStr(w, p.Name);
				w.Write(p.Items[10]); w.Write(p.Items[9]); w.Write((byte)Math.Min(p.Items[11], 255u)); w.Write(p.Level);
				w.Write((byte)0); w.Write(p.RewardDays); w.Write((byte)0);
			});
		}
		case (ushort)_NET_CMD_.PACKET_NETCMD_SYNC:
		{
			ReadStr(r);
			PlayerState p = who(r.ReadUInt64());
			byte op = r.ReadByte();
			var echo = new List<ushort[]>();
			if (op == 0)
			{
				p.Name = ReadStr(r); ReadStr(r);
				p.Constella = r.ReadByte(); p.Items[9] = r.ReadUInt32(); p.Items[11] = r.ReadByte(); r.ReadUInt32();
				p.Level = Math.Max(p.Level, r.ReadUInt16());
			}
			else if (op == 1)
			{
				for (int i = 0, n = r.ReadByte(); i < n && i < 15; i++)
				{
					r.ReadUInt32();
					byte item = r.ReadByte();
					ushort count = r.ReadUInt16();
					r.ReadUInt32(); r.ReadUInt32();
					if (item < 32) p.Items[item] = count;
				}
			}
			else if (op == 2)
			{
				for (int i = 0, n = r.ReadByte(); i < n && i < 20; i++)
				{
					ushort id = r.ReadUInt16();
					uint score = r.ReadUInt32();
					p.Scores[id] = Math.Max(score, p.Scores.GetValueOrDefault(id));
					if (id <= 1000) p.Level = Math.Max(p.Level, id);
					echo.Add(new[] { id });
				}
			}
			else if (op == 3 || op == 4)
			{
				for (int i = 0, n = r.ReadByte(); i < n && i < 20; i++)
				{
					ushort[] e = { r.ReadUInt16(), r.ReadUInt16(), r.ReadUInt16(), r.ReadUInt16() };
					// op 3: a fragment drop (level, roll, fragment item, count); each drop is
					// counted once, and the reply carries the fragment's new total.
					if (op == 3 && e[2] < 32 && p.FragmentDrops.Add((e[0], e[1])))
						AddItem(p, (byte)e[2], e[3]);
					if (op == 3 && e[2] < 32)
						e[3] = (ushort)p.Items[e[2]];
					echo.Add(e);
				}
			}
			return Reply(PacketType.ePacketSyncSC, w =>
			{
				w.Write(p.Guid); w.Write(op);
				if (op == 2) { w.Write((byte)0); w.Write(p.Items[10]); }
				if (op >= 2) w.Write((byte)echo.Count);
				if (op == 4) { w.Write((byte)0); w.Write(p.Items[10]); }
				if (op == 2 || op == 3)
					foreach (ushort[] e in echo) foreach (ushort v in e) w.Write(v);
			});
		}
		case (ushort)_NET_CMD_.PACKET_NETCMD_TIMESYNC:
		{
			ulong tmp = r.ReadUInt64();
			long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			return Reply(PacketType.ePacketSyncTimeSC, w => { w.Write(tmp); w.Write((byte)0); w.Write(now + 3600); w.Write(now + 1800); });
		}
		case (ushort)_NET_CMD_.PACKET_NETCMD_TOPLIST:
		{
			PlayerState me = who(r.ReadUInt64());
			uint gate = r.ReadUInt32();
			byte op = r.ReadByte();
			var rows = TopPlayers(me, op).Where(q => q.Scores.ContainsKey((ushort)gate)).OrderByDescending(q => q.Scores[(ushort)gate]).Take(100).ToList();
			return Reply(PacketType.ePacketTopListSC, w =>
			{
				w.Write(op); w.Write(gate); w.Write((byte)rows.Count);
				for (int i = 0; i < rows.Count; i++)
				{
					WriteStr(w, rows[i].Name == string.Empty ? rows[i].Account : rows[i].Name);
					w.Write(rows[i].Constella); w.Write(i); w.Write(rows[i].Scores[(ushort)gate]);
				}
			});
		}
		case (ushort)PacketId.LoginReward_C2S:
		{
			ReadStr(r);
			PlayerState p = who(r.ReadUInt64());
			byte msg = r.ReadByte();
			DateTime today = DateTime.Now.Date;
			int days = DateTime.DaysInMonth(today.Year, today.Month);
			if (p.LastReward.Year != today.Year || p.LastReward.Month != today.Month)
				p.RewardDays = 0;
			if (msg == 0)
				return Reply(PacketType.ePacketLoginRewardSC, w =>
				{
					w.Write(p.Guid); w.Write(msg); w.Write((byte)today.Month); w.Write((byte)days);
					for (int d = 1; d <= days; d++) WriteReward(w, (byte)(d - 1), DayReward(d));   // zero-based day index
				});
			// msg 1 claims today's reward, once a day: the reply carries the days claimed
			// before today and today's items, which the server adds too.
			bool claimed = p.LastReward == today || p.RewardDays >= days;
			byte before = p.RewardDays;
			var reward = DayReward(before + 1);
			if (!claimed)
			{
				foreach (var (item, num) in reward) AddItem(p, item, num);
				p.RewardDays++;
				p.LastReward = today;
			}
			return Reply(PacketType.ePacketLoginRewardSC, w =>
			{
				w.Write(p.Guid); w.Write(msg); w.Write((byte)(claimed ? 1 : 0));
				if (!claimed) { w.Write(before); WriteReward(w, before, reward); }
			});
		}
		case (ushort)PacketId.MailList_C2S:
		{
			ReadStr(r);
			PlayerState p = who(r.ReadUInt64());
			p.Mails.RemoveAll(m => m.Sent.AddDays(7) < DateTime.UtcNow);
			return Reply(PacketType.ePacketMailListSC, w =>
			{
				w.Write(p.Guid); w.Write((ushort)p.Mails.Count);
				foreach (Mail m in p.Mails)
				{
					w.Write((byte)0); w.Write(m.Id); WriteStr(w, m.Sender); w.Write((byte)0);
					w.Write((ulong)(m.Sent.AddDays(7) - DateTime.UtcNow).TotalSeconds);   // seconds left
					w.Write((ulong)new DateTimeOffset(m.Sent).ToUnixTimeSeconds());
					w.Write((byte)m.Attach.Count);
					for (int i = 0; i < 5; i++) w.Write(i < m.Attach.Count ? m.Attach[i].item : (byte)0);
					for (int i = 0; i < 5; i++) w.Write((byte)i);
					for (int i = 0; i < 5; i++) w.Write(i < m.Attach.Count ? (byte)Math.Min(m.Attach[i].num, (ushort)255) : (byte)0);
				}
			});
		}
		case (ushort)PacketId.MailReceive_C2S:
		case (ushort)PacketId.MailDel_C2S:
		{
			ReadStr(r);
			PlayerState p = who(r.ReadUInt64());
			var ids = new List<ushort>();
			for (int i = 0, n = r.ReadByte(); i < n; i++) ids.Add(r.ReadUInt16());
			if (type == (ushort)PacketId.MailDel_C2S)
			{
				int removed = p.Mails.RemoveAll(m => ids.Contains(m.Id));
				return Reply(PacketType.ePacketMailDelSC, w => { w.Write(p.Guid); w.Write((byte)(removed > 0 ? 0 : 1)); });
			}
			// The attachments of the mails taken are summed into one reward of at most 5 kinds;
			// a mail whose items don't fit keeps them.
			var got = new List<(byte item, ushort num)>();
			foreach (Mail m in p.Mails.Where(m => ids.Contains(m.Id) && m.Attach.Count > 0))
			{
				if (got.Select(g => g.item).Union(m.Attach.Select(a => a.item)).Count() > 5)
					continue;
				foreach (var (item, num) in m.Attach)
				{
					int at = got.FindIndex(g => g.item == item);
					if (at < 0) got.Add((item, num)); else got[at] = (item, (ushort)(got[at].num + num));
					AddItem(p, item, num);
				}
				m.Attach.Clear();
			}
			return Reply(PacketType.ePacketMailReceiveSC, w => { w.Write(p.Guid); w.Write((byte)(got.Count > 0 ? 0 : 1)); WriteReward(w, 0, got); });
		}
		case (ushort)PacketId.MailRequest_C2S:
		{
			ReadStr(r);
			PlayerState p = who(r.ReadUInt64());
			return Reply(PacketType.ePacketMailRequestSC, w => w.Write(p.Guid));
		}
		case (ushort)PacketId.Friend_C2S:
		{
			ReadStr(r);
			PlayerState p = who(r.ReadUInt64());
			var friends = p.Friends.Where(Players.ContainsKey).Select(g => Players[g]).Take(255).ToList();
			return Reply(PacketType.ePacketFriendListSC, w =>
			{
				w.Write(p.Guid); w.Write((byte)friends.Count);
				foreach (PlayerState f in friends) { w.Write(f.Guid); WriteStr(w, f.Name == string.Empty ? f.Account : f.Name); w.Write(f.Constella); w.Write(f.Level); }
			});
		}
		case (ushort)PacketId.FriendAdd_C2S:
		{
			ReadStr(r);
			PlayerState p = who(r.ReadUInt64());
			byte op = r.ReadByte();
			if (op == 0)
			{
				r.ReadByte();
				byte wanted = r.ReadByte();
				// Candidates: players who are not friends yet, those of the wanted sign first.
				var others = Players.Values.Where(q => q != p && !p.Friends.Contains(q.Guid)).OrderBy(q => q.Constella == wanted ? 0 : 1).Take(10).ToList();
				return Reply(PacketType.ePacketFriendAddSC, w =>
				{
					w.Write(p.Guid); w.Write(op); w.Write((byte)others.Count);
					foreach (PlayerState q in others) { w.Write(q.Guid); WriteStr(w, q.Name == string.Empty ? q.Account : q.Name); w.Write(q.Constella); }
				});
			}
			ulong friend = op == 1 ? r.ReadUInt64() : 0;
			bool ok = op == 1 && Players.ContainsKey(friend) && friend != p.Guid && !p.Friends.Contains(friend);
			if (ok) p.Friends.Add(friend);
			return Reply(PacketType.ePacketFriendAddSC, w => { w.Write(p.Guid); w.Write(op); if (op == 1) { w.Write((byte)(ok ? 0 : 1)); w.Write(friend); } });
		}
		case (ushort)PacketId.FriendDel_C2S:
		{
			ReadStr(r);
			PlayerState p = who(r.ReadUInt64());
			ulong friend = r.ReadUInt64();
			bool ok = p.Friends.Remove(friend);
			return Reply(PacketType.ePacketFriendDelSC, w => { w.Write(p.Guid); w.Write((byte)(ok ? 0 : 1)); w.Write(friend); });
		}
		case (ushort)PacketId.FriendGive_C2S:
		{
			ReadStr(r);
			PlayerState p = who(r.ReadUInt64());
			var results = new List<(ulong, byte)>();
			for (int i = 0, n = r.ReadUInt16(); i < n; i++)
			{
				ulong friend = r.ReadUInt64();
				byte item = r.ReadByte();
				ushort num = r.ReadUInt16();
				bool ok = p.Friends.Contains(friend);
				// A gift to a real player arrives as a mail.
				if (ok && !Players[friend].Npc)
					AddMail(Players[friend], p.Name == string.Empty ? p.Account : p.Name, (item, num));
				results.Add((friend, (byte)(ok ? 0 : 1)));
			}
			return Reply(PacketType.ePacketFriendGiveSC, w =>
			{
				w.Write(p.Guid); w.Write((byte)results.Count);
				foreach (var (friend, result) in results) { w.Write(friend); w.Write(result); }
			});
		}
		case (ushort)PacketId.Item_Store_C2S:
		{
			PlayerState p = who(r.ReadUInt64());
			byte op = r.ReadByte();
			if (op == 1)
			{
				byte item = r.ReadByte();
				uint num = r.ReadUInt32();
				uint cost = Prices.TryGetValue(item, out uint price) ? price * num : uint.MaxValue;
				bool ok = num > 0 && cost <= p.Items[10];
				if (ok) { p.Items[10] -= cost; AddItem(p, item, num); }
				return Reply(PacketType.ePacketItemStoreSC, w => { w.Write(p.Guid); w.Write(op); w.Write((byte)(ok ? 0 : 1)); w.Write(item); w.Write(num); w.Write(p.Items[10]); });
			}
			return Reply(PacketType.ePacketItemStoreSC, w =>
			{
				w.Write(p.Guid); w.Write(op);
				if (op == 0)
				{
					w.Write((byte)ShopList.Length);
					foreach (byte item in ShopList) WriteStoreInfo(w, item, 1, 10, Prices[item], 0);
				}
				else if (op == 2)
				{
					w.Write((byte)12);
					for (int k = 0; k < 12; k++) WriteStoreInfo(w, ExchangeOffer(k).item, ExchangeOffer(k).num, (byte)(20 + k), 10, 2);
				}
			});
		}
		case (ushort)PacketId.Item_Convert_C2S:
		{
			PlayerState p = who(r.ReadUInt64());
			byte op = r.ReadByte(), sub = r.ReadByte();
			int price = r.ReadInt32();
			bool ok = price >= 0 && price <= p.Items[10];
			if (ok) p.Items[10] -= (uint)price;
			// A win card (op 1, sub = the card) or a lose card (op 2, sub 1 left, 2 right) bought
			// for gems. The choice names a lose card's prize: the left card the level's first, the
			// right card its second.
			int choice = op == 2 ? sub - 1 : 0;
			return Reply(PacketType.ePacketItemConvertSC, w => { w.Write(p.Guid); w.Write((byte)(ok ? 0 : 1)); w.Write(op); w.Write(sub); w.Write(choice); w.Write(p.Items[10]); });
		}
		case (ushort)PACKETTYPE.TYPE_MSG_APPLY_VOUCHER_CS:
		{
			PlayerState p = who(r.ReadUInt64());
			byte op = r.ReadByte();
			if (op == 0)
			{
				// Fragment exchange: the offer must be one of the list's and the fragments at hand.
				byte element = r.ReadByte();
				uint cost = r.ReadUInt32();
				byte item = r.ReadByte();
				ushort num = r.ReadUInt16();
				bool ok = element >= 20 && element < 32 && ExchangeOffer(element - 20) == (item, num) && cost == 10 && p.Items[element] >= cost;
				if (ok) { p.Items[element] -= cost; AddItem(p, item, num); }
				return Reply(PacketType.ePacketApplyVoucherSC, w => { w.Write(p.Guid); w.Write(op); w.Write((byte)(ok ? 0 : 1)); w.Write(item); w.Write(num); w.Write(element); w.Write(element < 32 ? p.Items[element] : 0u); });
			}
			if (op == 2)
			{
				// Star prize: each tier once.
				uint star = r.ReadUInt32();
				bool ok = StarTiers.TryGetValue(star, out var prize) && p.StarPrizes.Add(star);
				if (ok) AddItem(p, prize.item, prize.num);
				return Reply(PacketType.ePacketApplyVoucherSC, w => { w.Write(p.Guid); w.Write(op); w.Write((byte)(ok ? 0 : 1)); w.Write(star); w.Write(prize.item); w.Write(prize.num); });
			}
			return Reply(PacketType.ePacketApplyVoucherSC, w => { w.Write(p.Guid); w.Write(op); });
		}
		case (ushort)_NET_CMD_.PACKET_NETCMD_PURCHASE_LIST:
		{
			PlayerState p = who(r.ReadUInt64());
			return Reply(PacketType.ePacketPurchaseListSC, w =>
			{
				w.Write(p.Guid); w.Write((byte)Products.Length);
				for (int i = 0; i < Products.Length; i++) { WriteStr(w, (i + 1).ToString()); WriteStr(w, Products[i].price); }
			});
		}
		case (ushort)_NET_CMD_.PACKET_NETCMD_PURCHASE_STORE_ITEM:
		case (ushort)_NET_CMD_.PACKET_NETCMD_PURCHASE_STORE_ITEM_RESULT:
		{
			PlayerState p = who(r.ReadUInt64());
			if (type == (ushort)_NET_CMD_.PACKET_NETCMD_PURCHASE_STORE_ITEM_RESULT)
				return Reply(PacketType.ePacketPurchaseStoreItemResultSC, w => w.Write(p.Guid));
			// A store purchase of gem product 1-5, paid on the platform's side.
			byte result = r.ReadByte();
			r.ReadUInt16(); r.ReadUInt64();
			byte product = r.ReadByte();
			bool ok = result == 0 && product >= 1 && product <= Products.Length;
			if (ok) p.Items[10] += Products[product - 1].gems;
			return Reply(PacketType.ePacketPurchaseStoreItemSC, w => { w.Write(p.Guid); w.Write((byte)(ok ? 0 : 1)); w.Write(p.Items[10]); });
		}
		case (ushort)PACKETTYPE.TYPE_MSG_BATTLE_INFO_CS:
		{
			byte op = r.ReadByte();
			ulong owner = r.ReadUInt64(), guid = r.ReadUInt64();
			return Reply(PacketType.ePacketBattleInfoSC, w => { w.Write(op); w.Write(owner); w.Write(guid); });
		}
		case (ushort)PACKETTYPE.TYPE_MSG_BATTLE_START_CS:
		{
			ulong tmp = r.ReadUInt64();
			r.ReadUInt16();
			ushort planet = r.ReadUInt16(), mission = r.ReadUInt16();
			return Reply(PacketType.ePacketBattleStartSC, w => { w.Write(tmp); w.Write((byte)0); w.Write(planet); w.Write(mission); w.Write((byte)1); w.Write((byte)1); });
		}
		case (ushort)PACKETTYPE.TYPE_MSG_BATTLE_OPERATE_CS:
		{
			ulong owner = r.ReadUInt64(), guid = r.ReadUInt64();
			byte op = r.ReadByte();
			return Reply(PacketType.ePacketBattleOperateSC, w => { w.Write(owner); w.Write(guid); w.Write(op); });
		}
		case (ushort)PACKETTYPE.TYPE_MSG_BATTLE_FINISH_CS:
			return Reply(PacketType.ePacketBattleFinishSC, w => { w.Write((byte)0); w.Write(0L); });
		}
		return null;
	}
}
