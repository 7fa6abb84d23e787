/*
 * End-to-end tests of the dialogs that go through the game server. Each test starts a
 * GameServerRun and one or more hosts from server.Host(), feeds them typed scripts, and splits the
 * printed output with the HostRun helpers. It then checks the shown texts, how often a packet type
 * appears in server.Output, and the saved PlayerPrefs. Drops and Request speak the server's
 * framing directly, without a host. Relay sits between a host and the server and rewrites the
 * reply types chosen, as KeepOffers does for the exchange list. Every frame is [u16 length][u16
 * type][body], and its length counts the four header bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using FenvoBex;
using Xunit;
using static Game.Tests.HostRun;

namespace Game.Tests
{
    /// <summary>The dialogs that work through the game server: daily reward, star prizes, exchange, and the win and lose cards.</summary>
    public class RewardTests
    {
        const string NewPlayer = HostRun.NewPlayer, Again = HostRun.Again, Gems = HostRun.Gems;
        /// <summary>
        /// Asserts add "\n" after a value so the whole label is matched: "1200\n" does not match a
        /// label of 12000.
        /// </summary>
        const string Gold = "Top/Money/ButtonMoney/Label (0, 0): ";
        /// <summary>
        /// A two-digit day number and the child name follow, as in "01/icon".
        /// </summary>
        const string Day = "dlgAward/Panel/obj_award/ButtonAward";
        const string Star = "dlgStar/Panel/";
        const string Exchange = "dlgExchange/Panel/obj_exchange";

        [Fact]
        public void TheDailyRewardListsTheMonthAndGivesTodaysOnce()
        {
            // Each test gets its own server, so packet counts in server.Output come from this
            // test's runs only.
            using (var server = new GameServerRun())
            using (var host = server.Host())
            {
                string first = HostRun.LastScreen(host.Run(NewPlayer + "screen"));
                Assert.Contains(Day + "01/icon (0, 0): item09", first);
                Assert.Contains(Day + "01/Label (0, 0): 200", first);
                Assert.Contains(Day + "02/icon (0, 0): item11", first);
                Assert.Contains(Day + "03/Label (0, 0): 5", first);
                Assert.Contains(Day + "28/Label (0, 0): 300", first);
                Assert.Contains(Day + "01/done (0, 0): yilingqu", first);
                Assert.Contains(Gold + "1200\n", first);

                // The same day again: no dialog and no second reward; opened, it shows today's done.
                string[] screens = Screens(host.Run(Again + "screen;click ButtonAward;wait 1;screen"));
                // The second Run uses the same Prefs folder on the same day, so the game must
                // remember that today's reward was already given.
                Assert.DoesNotContain("dlgAward", screens[0]);
                Assert.Contains(Gold + "1200\n", screens[0]);
                Assert.Contains(Day + "01/done (0, 0): yilingqu", screens[1]);
                Assert.Contains(Day + "02/doing (0, 0): jinri", screens[1]);
                Assert.Contains(Gold + "1200\n", screens[1]);
            }
        }

        [Fact]
        public void TheStarPrizeShowsTheFirstUnclaimedTierWhichTheServerGivesOnce()
        {
            using (var server = new GameServerRun())
            using (var host = server.Host())
            using (var device = server.Host())
            {
                // Six stars from two levels won with three each.
                const string stars = "{\"Levelstar1\":3,\"LevelScore1\":3000,\"Levelstar2\":3,\"LevelScore2\":3000";
                // Run passes the Prefs path to the host but does not create the folder, so it is
                // made here before the file is written. The stars JSON is left unclosed so that
                // each device can append its own fields.
                Directory.CreateDirectory(host.Prefs);
                File.WriteAllText(Path.Combine(host.Prefs, "PlayerPrefs.json"), stars + "}");
                // The first screen is taken with the daily dialog closed. The next ones follow
                // opening the star dialog, the first claim, and a second claim after the message
                // box is dismissed.
                string[] screens = Screens(host.Run(NewPlayer + "click dlgAward/Panel/Button-close;screen;click ButtonStar;wait 1;screen;"
                    + "click " + Star + "Button-lingqu;wait 1;screen;click dlgBox/Panel/ButtonOk;click " + Star + "Button-lingqu;wait 1;screen"));
                Assert.Contains("ButtonStar/Sprite_exPrompt (0, 0): tishi", screens[0]);
                Assert.Contains(Star + "Labeltitle (0, 0): Collect 6 stars to get this reward", screens[1]);
                Assert.Contains(Star + "item/itemicon (0, 0): item09", screens[1]);
                Assert.Contains(Star + "item/itemcount (0, 0): 200", screens[1]);
                Assert.Contains(Star + "Star/starcount (0, 0): Stars: 6", screens[1]);
                Assert.Contains(Star + "Button-lingqu/jihuo (0, 0): liang", screens[1]);
                Assert.Contains(Gold + "1200\n", screens[1]);

                // Claiming the 6-star tier adds its 200 gold (1200 to 1400) and moves the title on
                // to the next tier, 12 stars.
                Assert.Contains("dlgBox/Panel/Label (0, 0): Reward received!", screens[2]);
                Assert.Contains(Gold + "1400\n", screens[2]);
                Assert.Contains(Star + "Labeltitle (0, 0): Collect 12 stars to get this reward", screens[2]);
                Assert.Contains(Star + "item/itemicon (0, 0): item10", screens[2]);
                Assert.Contains(Star + "Button-lingqu/huihua (0, 0): hui", screens[2]);
                Assert.DoesNotContain("ButtonStar/Sprite_exPrompt", screens[2]);
                // Twelve stars are not there yet: the grey button sends nothing.
                Assert.DoesNotContain("dlgBox", screens[3]);
                // The trailing space keeps "recv 320 " from matching a longer type number. Exactly
                // one claim reached the server, because the grey second button sent nothing.
                Assert.Equal(1, Count(server.Output, "recv 320 "));

                // Another device that doesn't know the tier was taken: the server turns it down.
                Directory.CreateDirectory(device.Prefs);
                // Same stars, plus the saved key "accoun" (spelled as the game stores it), so this
                // device logs in as the player who already claimed.
                File.WriteAllText(Path.Combine(device.Prefs, "PlayerPrefs.json"), stars + ",\"accoun\":\"player10001\"}");
                // Again, not NewPlayer: the account is already saved, so no sign choice is shown.
                string other = HostRun.LastScreen(device.Run(Again + "click ButtonStar;wait 1;click " + Star + "Button-lingqu;wait 1;screen"));
                Assert.Contains("dlgBox/Panel/Label (0, 0): Could not receive the reward.", other);
                Assert.Contains(Star + "Labeltitle (0, 0): Collect 6 stars to get this reward", other);
                Assert.Contains(Gold + "1400\n", other);
            }
        }

        [Fact]
        public void TenFragmentsBuyTheOffersItem_SlotsTheServersListLeavesEmptyStayHidden()
        {
            using (var server = new GameServerRun())
            using (var host = server.Host())
            {
                // The new player must be the one that Drops then names, account player10001 with
                // guid 10001.
                host.Run(NewPlayer);
                // Ten level wins' fragment drops of fragment 20, as the board syncs them.
                Drops(server.Port, "player10001", 10001, 20, 10);
                // The server's list offers only fragments 20 and 31.
                using (var relay = new Relay(server.Port, type => type == (ushort)PacketType.ePacketItemStoreSC, KeepOffers(20, 31)))
                {
                    // Run applies Env after its own GAME_SERVER_PORT, so this sends the host to
                    // the relay and not to the server.
                    host.Env["GAME_SERVER_PORT"] = relay.Port.ToString();
                    string[] screens = Screens(host.Run(Again + "click ButtonExchange;wait 1;screen;click obj_exchange01/Button_exchange;wait 1;screen"));
                    Assert.Contains("ButtonExchange/Sprite_exPrompt (0, 0): tishi", screens[0]);
                    Assert.Contains(Exchange + "01/Label (0, 0): 10/10", screens[0]);
                    Assert.Contains(Exchange + "01/obj_award/icon (0, 0): item01", screens[0]);
                    Assert.Contains(Exchange + "01/Button_exchange/Background02 (0, 0): liang", screens[0]);
                    // Each offer shows in its type's slot: 31's is the twelfth; 21's stays hidden.
                    Assert.DoesNotContain(Exchange + "02", screens[0]);
                    // Only the start of the count is checked, "0/", so the test does not depend on
                    // the price of that offer.
                    Assert.Contains(Exchange + "12/Label (0, 0): 0/", screens[0]);

                    Assert.Contains("dlgBox/Panel/Label (0, 0): Exchange successful!", screens[1]);
                    Assert.Contains(Exchange + "01/Label (0, 0): 0/10", screens[1]);
                    Assert.Contains(Exchange + "01/Button_exchange/Background01 (0, 0): hui", screens[1]);
                    Assert.DoesNotContain("ButtonExchange/Sprite_exPrompt", screens[1]);
                }
                // Exchanging spent all ten fragments of type 20 and gave one of item 1.
                JsonObject prefs = host.Saved();
                Assert.Equal(0, (int)prefs["PropTools20"]);
                Assert.Equal(1, (int)prefs["PropTools1"]);
            }
        }

        /// <summary>
        /// The card index 0..5 follows, as in "item0".
        /// </summary>
        const string Card = "dlgWin/Panel/awardlist/list/item";

        [Fact]
        public void AWonLevelsCards_TheFirstPickIsFreeTheNextPaidThroughTheServer_TakeAllGivesEachPrizeOnce()
        {
            using (var server = new GameServerRun())
            using (var host = server.Host())
            using (var other = server.Host())
            using (var picker = server.Host())
            {
                // A pool item of weight 0 ahead of item 10 (weight 1): the paid pick must draw item 10.
                string table = Path.Combine(host.OwnResources(), "Tables", "TableLevel1.txt");
                // The pool entry for item 10 (last field 50) becomes two entries: item 11 with
                // last field 0, then item 10 with last field 1. OwnResources made a private copy,
                // so the shipped table is untouched.
                File.WriteAllText(table, File.ReadAllText(table).Replace("&10;0,0;1,1;1,1;50", "&11;0,0;1,1;1,1;0&10;0,0;1,1;1,1;1"));
                host.Run(NewPlayer);
                string[] screens;
                // screens[0] is the win screen, then one screen after the free pick of card 0 and
                // one after the paid pick of card 1.
                using (var game = new LiveHost(host))
                    screens = new[] { WinLevel1(game) }.Concat(Screens(game.Send("click list/item0;wait 1;screen;click list/item1;wait 1;screen"))).ToArray();
                // Level 1's prizes: the main one 200 gold, and 2 gems in the pool.
                for (int i = 0; i < 6; i++) Assert.Contains(Card + i + "/Spritewen (0, 0): wenhao", screens[0]);
                Assert.Contains("dlgWin/Panel/item0/Sprite-item0 (0, 0): item20", screens[0]);
                Assert.Contains(Card + "0/Sprite-item0 (0, 0): item09", screens[1]);
                Assert.Contains(Card + "0/Label-num0 (0, 0): 200", screens[1]);
                Assert.Contains("list/Label (0, 0): Pick again for 5 gems", screens[1]);
                Assert.Contains(Card + "1/Sprite-item0 (0, 0): item10", screens[2]);
                Assert.Contains(Card + "1/Label-num0 (0, 0): 2", screens[2]);
                Assert.Contains(Card + "2/Spritewen (0, 0): wenhao", screens[2]);
                Assert.Contains("list/Label (0, 0): Pick again for 10 gems", screens[2]);
                // Only the paid pick sent a 312 packet; the free pick stayed local.
                Assert.Equal(1, Count(server.Output, "recv 312 "));
                // Gold is 1200 plus the 200 main prize. Gems start at 100, lose 5 for the second
                // pick and gain the 2 drawn.
                Assert.Equal(1400, (int)host.Saved()["PropTools9"]);
                Assert.Equal(100 - 5 + 2, (int)host.Saved()["PropTools10"]);
                // The server took the 5 gems and was told of the 2 won: the next start has them so.
                Assert.Contains(Gems + (100 - 5 + 2) + "\n", HostRun.LastScreen(host.Run(Again + "screen")));

                // Another player takes all the cards at once: each prize comes once.
                other.Run(NewPlayer);
                // A second player on the same server, so the first player's picks do not carry
                // over.
                using (var game = new LiveHost(other))
                    screens = new[] { WinLevel1(game) }.Concat(Screens(game.Send("click awardlist/Button-all;wait 1;screen"))).ToArray();
                Assert.Contains(Card + "0/Sprite-item0 (0, 0): item09", screens[1]);
                Assert.Contains(Card + "1/Sprite-item0 (0, 0): item10", screens[1]);
                // Cards 2 to 5 have no prize left, so they show the bubble and not the question
                // mark.
                for (int i = 2; i < 6; i++) Assert.Contains(Card + i + "/Sprite-qipao (0, 0): qipao", screens[1]);
                Assert.DoesNotContain("Spritewen", screens[1]);
                JsonObject prefs = other.Saved();
                Assert.Equal(1400, (int)prefs["PropTools9"]);
                Assert.Equal(102, (int)prefs["PropTools10"]);

                // After the free pick, take-all pays the next price and draws the others from the pool.
                picker.Run(NewPlayer);
                using (var game = new LiveHost(picker))
                {
                    WinLevel1(game);
                    screens = Screens(game.Send("click list/item0;wait 1;click awardlist/Button-all;wait 1;screen"));
                }
                // Which card gets item 10 is not fixed, so the test only requires that exactly one
                // of cards 1 to 5 shows it.
                Assert.Single(Enumerable.Range(1, 5), i => screens[0].Contains(Card + i + "/Sprite-item0 (0, 0): item10"));
                Assert.DoesNotContain("Spritewen", screens[0]);
                // Take-all after the free pick charged only the next price (5) and added the 2
                // gems drawn, the same total as a single paid pick.
                Assert.Equal(100 - 5 + 2, (int)picker.Saved()["PropTools10"]);
            }
        }

        [Fact]
        public void ALostLevelsTwoCardsAreBoughtForGemsThroughTheServerEachOnce()
        {
            using (var server = new GameServerRun())
            using (var host = server.Host())
            {
                // Level 2 is timed: a tap starts its clock; at zero the continue offer is turned down.
                string[] screens = Screens(host.Run(NewPlayer + "click dlgAward/Panel/Button-close;click nivo02;wait 2;click ButtonStart;wait 10;click yindao4xiaolist;wait 3;"
                    + "drag 35 35 35 35;wait 100;click dlgContinue/Buttonclose;wait 3;screen;"
                    + "click dlgLose/Panel/Button-itemL;wait 1;screen;click dlgLose/Panel/Button-itemR;wait 1;screen;click dlgLose/Panel/Button-itemL;wait 1;screen"));
                // Before any purchase the left card is only a button, its prize hidden, and item
                // 1's counter shows 0.
                Assert.Contains("dlgLose/Panel/Button-itemL (0, 0): [button]", screens[0]);
                Assert.DoesNotContain("dlgLose/Panel/itemL", screens[0]);
                Assert.Contains("ButtonItem01/text (0, 0): 0", screens[0]);
                // Level 2's lose prizes: item 1, then item 2.
                Assert.Contains("dlgLose/Panel/itemL/Sprite-item0 (0, 0): item01", screens[1]);
                Assert.Contains("dlgLose/Panel/itemL/Label-num0 (0, 0): 1", screens[1]);
                Assert.Contains("ButtonItem01/text (0, 0): 1", screens[1]);
                Assert.DoesNotContain("dlgLose/Panel/itemR", screens[1]);
                Assert.Contains("dlgLose/Panel/itemR/Sprite-item0 (0, 0): item02", screens[2]);
                Assert.Contains("ButtonItem02/text (0, 0): 1", screens[2]);
                Assert.Contains("ButtonItem01/text (0, 0): 1", screens[3]);
                // One 312 packet per card bought. The third click, on a card already bought, sent
                // none.
                Assert.Equal(2, Count(server.Output, "recv 312 "));
                JsonObject prefs = host.Saved();
                // The two purchases took 10 gems together from the starting 100.
                Assert.Equal(90, (int)prefs["PropTools10"]);
                Assert.Equal(1, (int)prefs["PropTools1"]);
                Assert.Equal(1, (int)prefs["PropTools2"]);
            }
        }

        /// <summary>Plays level 1 from the map (its tutorial first) until it is won; returns the screen with the win dialog.</summary>
        static string WinLevel1(LiveHost game)
        {
            // The map is reached with Again; the two tutorial clicks come before play.
            game.Send(Again + "click nivo01;wait 2;click ButtonStart;wait 10;click yindaomubiao;wait 2;click yindaobushu;wait 2");
            return game.PlayToTheWin();
        }

        /// <summary>
        /// Split yields one part more than the matches: "x recv 312 y recv 312 " gives three parts,
        /// so 2.
        /// </summary>
        static int Count(string text, string what) { return text.Split(what).Length - 1; }

        /// <summary>
        /// What the board sends after n level wins that each drop a fragment: a login, then one
        /// element sync (type 3) of n drops (level 1, roll, fragment, 1).
        /// </summary>
        static void Drops(int port, string account, ulong guid, ushort fragment, int n)
        {
            // A direct connection to the server, standing in for a board session; no host is
            // involved.
            using (var client = new TcpClient("127.0.0.1", port))
            {
                NetworkStream s = client.GetStream();
                // The login comes first, and Request waits for its reply before the sync is sent
                // for that account.
                Request(s, (ushort)PacketId.Login_C2S, w => { Str(w, account); Str(w, "1:2:3:4:5"); });
                Request(s, (ushort)_NET_CMD_.PACKET_NETCMD_SYNC, w =>
                {
                    // n is written as one byte, so at most 255 drops fit in one sync.
                    Str(w, account); w.Write(guid); w.Write((byte)3); w.Write((byte)n);
                    // Each drop is four u16 values: level 1, the running index i as its roll, the
                    // fragment type, and a count of 1.
                    for (int i = 1; i <= n; i++) { w.Write((ushort)1); w.Write((ushort)i); w.Write(fragment); w.Write((ushort)1); }
                });
            }
        }

        /// <summary>
        /// The prefix is the character count, which equals the byte count only for ASCII text such
        /// as these accounts.
        /// </summary>
        static void Str(BinaryWriter w, string s) { w.Write((ushort)s.Length); w.Write(Encoding.ASCII.GetBytes(s)); }

        static void Request(NetworkStream s, ushort type, Action<BinaryWriter> body)
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            // The two zero bytes hold the length's place until the whole frame is known.
            w.Write((ushort)0); w.Write(type); body(w);
            byte[] bytes = ms.ToArray();
            // The length covers the header too: an empty body gives 4.
            BitConverter.GetBytes((ushort)bytes.Length).CopyTo(bytes, 0);
            s.Write(bytes, 0, bytes.Length);
            // The reply is read and dropped, only so that the next request is not sent before this
            // one is answered.
            Relay.ReadFrame(s);
        }

        /// <summary>Rewrites an item store reply of the exchange list (op 2) to keep only the offers paid in the fragments named.</summary>
        static Func<byte[], byte[]> KeepOffers(params int[] fragments)
        {
            return frame =>
            {
                // Frames of other ops pass unchanged. Byte 12 is the op and byte 13 the offer
                // count.
                if (frame[12] != 2) return frame;
                // Offers are 26 bytes each, starting at offset 14, and byte 8 of an offer is
                // compared with the fragment list, so only types up to 255 can match.
                var offers = Enumerable.Range(0, frame[13]).Select(i => frame.Skip(14 + 26 * i).Take(26).ToArray()).Where(o => fragments.Contains(o[8])).ToList();
                // The first 13 bytes stay as they are, then the new count and the kept offers.
                // Three offers (92 bytes) cut to two give 14 + 52 = 66.
                byte[] result = frame.Take(13).Append((byte)offers.Count).Concat(offers.SelectMany(o => o)).ToArray();
                BitConverter.GetBytes((ushort)result.Length).CopyTo(result, 0);
                return result;
            };
        }

        /// <summary>
        /// A relay between the host and the server stand-in: it passes every frame on, but rewrites the
        /// server's replies of the types chosen, as a server that answers differently would.
        /// </summary>
        internal sealed class Relay : IDisposable
        {
            /// <summary>
            /// Port 0 lets the system choose a free port, which is read back once the listener has
            /// started.
            /// </summary>
            public readonly int Port;
            readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

            public Relay(int serverPort, Func<ushort, bool> which, Func<byte[], byte[]> rewrite)
            {
                listener.Start();
                Port = ((IPEndPoint)listener.LocalEndpoint).Port;
                // A background thread, so a relay left running never keeps the test process alive.
                // Dispose stops the listener, AcceptTcpClient then throws SocketException, and the
                // loop ends.
                new Thread(() =>
                {
                    try
                    {
                        while (true)
                        {
                            TcpClient client = listener.AcceptTcpClient();
                            // Each host connection gets its own fresh connection to the server.
                            var server = new TcpClient("127.0.0.1", serverPort);
                            Pump(client.GetStream(), server.GetStream(), f => f);
                            // The type sits right after the length, at offset 2, and only replies
                            // going from server to host are rewritten.
                            Pump(server.GetStream(), client.GetStream(), f => which(BitConverter.ToUInt16(f, 2)) ? rewrite(f) : f);
                        }
                    }
                    catch (SocketException) { }
                }) { IsBackground = true }.Start();
            }

            static void Pump(NetworkStream from, NetworkStream to, Func<byte[], byte[]> rewrite)
            {
                new Thread(() =>
                {
                    try
                    {
                        // ReadFrame returns null at the end of the stream or on a cut-off frame,
                        // which ends this direction.
                        for (byte[] frame; (frame = ReadFrame(from)) != null;)
                        {
                            byte[] bytes = rewrite(frame);
                            to.Write(bytes, 0, bytes.Length);
                            // A frame cut short of its own length: the line drops after it.
                            if (BitConverter.ToUInt16(bytes, 0) > bytes.Length) break;
                        }
                    }
                    catch (IOException) { }
                    catch (ObjectDisposedException) { }
                    // Closing the far side passes the end of the stream on to the other peer.
                    to.Close();
                }) { IsBackground = true }.Start();
            }

            /// <summary>One frame, [u16 length][u16 type][body]; null at the end of the stream.</summary>
            public static byte[] ReadFrame(Stream s)
            {
                byte[] head = new byte[2];
                if (!Fill(s, head)) return null;
                // The length read includes the two bytes already taken, so only frame.Length - 2
                // remain to read.
                byte[] frame = new byte[BitConverter.ToUInt16(head, 0)];
                head.CopyTo(frame, 0);
                return Fill(s, new ArraySegment<byte>(frame, 2, frame.Length - 2)) ? frame : null;
            }

            static bool Fill(Stream s, ArraySegment<byte> buffer)
            {
                // Read may return fewer bytes than asked, so it is called again until the buffer
                // is full. A zero read means the stream ended before that.
                for (int read = 0, n; read < buffer.Count; read += n)
                    if ((n = s.Read(buffer.Array, buffer.Offset + read, buffer.Count - read)) == 0)
                        return false;
                return true;
            }

            /// <summary>
            /// Only the listener is stopped here; the pump threads end when their streams close.
            /// </summary>
            public void Dispose() { listener.Stop(); }
        }
    }
}
