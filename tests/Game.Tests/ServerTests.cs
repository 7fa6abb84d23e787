/*
 * These tests start the game server stub as a separate `dotnet` process on a free loopback port
 * and drive the game host against it, checking the screens the host prints, its saved prefs and
 * log, and the server's one-line-per-request output. `GameServerRun` owns the server process and
 * collects its output on a background reader thread. It can be started, stopped and started again
 * within one test, and `Host()` hands out host runs already pointed at its port. Some tests
 * repoint a host at a `RewardTests.Relay` that sits between host and server and alters chosen
 * reply frames. `RunInSteps` keeps one host process alive across several script steps, so that the
 * server can be started or stopped between them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;
using static Game.Tests.HostRun;

namespace Game.Tests
{
    /// <summary>The game server stand-in (stubs/GameServer), run from the test's output folder on a free port.</summary>
    public sealed class GameServerRun : IDisposable
    {
        /// <summary>
        /// Fixed for the object's lifetime, so a server started again after `Stop` listens on the
        /// same port the hosts were given.
        /// </summary>
        public readonly int Port;
        readonly StringBuilder output = new StringBuilder();
        /// <summary>
        /// Null before `Start` and after `Stop`; `Stop` relies on this to do nothing when no server
        /// is running.
        /// </summary>
        Process process;

        public GameServerRun(bool start = true)
        {
            // Binding to port 0 makes the OS pick a free port, which is read back and then
            // released so the server process can bind it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // With `start: false` a host can be pointed at the port before anything listens on it,
            // as the offline test needs.
            if (start) Start();
        }

        /// <summary>What the server printed: a line per request, e.g. "recv 102 (22 B) -> reply 103 (60 B)".</summary>
        public string Output { get { lock (output) return output.ToString(); } }

        public void Start()
        {
            // The server DLL is expected next to the test assembly, in `AppContext.BaseDirectory`.
            var psi = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "GameServer.dll")) { RedirectStandardOutput = true };
            psi.Environment["GAME_SERVER_PORT"] = Port.ToString();
            // Set by the output handler on the thread that reads the output; `Start` blocks on it
            // until the server reports it is listening.
            var listening = new ManualResetEventSlim();
            process = Process.Start(psi);
            // The handler is attached before `BeginOutputReadLine`, so no line, including the
            // listening line, can arrive without it.
            process.OutputDataReceived += (s, e) =>
            {
                // A null `Data` marks the end of the redirected stream once the process has
                // exited.
                if (e.Data == null) return;
                // The handler runs on a reader thread while tests read `Output`, hence the lock on
                // the same builder.
                lock (output) output.AppendLine(e.Data);
                if (e.Data.StartsWith("GameServer listening")) listening.Set();
            };
            process.BeginOutputReadLine();
            // Waits up to 60 s; on timeout the exception carries whatever the server has printed
            // so far.
            if (!listening.Wait(60000)) throw new TimeoutException("the game server did not start: " + Output);
        }

        public void Stop()
        {
            if (process == null) return;
            // Kills only a live process, then waits for the exit so that the port is free before a
            // later `Start` binds it again.
            if (!process.HasExited) process.Kill();
            process.WaitForExit();
            process.Dispose();
            // Clearing the field makes a second `Stop`, or `Dispose` after `Stop`, return at once.
            process = null;
        }

        /// <summary>A host run that talks to this server.</summary>
        public HostRun Host()
        {
            // The port goes in through the host's environment. Tests may later overwrite this
            // entry with a relay's port for the same host.
            var host = new HostRun();
            host.Env["GAME_SERVER_PORT"] = Port.ToString();
            return host;
        }

        public void Dispose() { Stop(); }
    }

    public class ServerTests
    {
        /// <summary>
        /// `NewPlayer` extends the shared new-player script by closing the award dialog, so later
        /// clicks reach the main screen.
        /// </summary>
        const string NewPlayer = HostRun.NewPlayer + "click dlgAward/Panel/Button-close;", Again = HostRun.Again, Gems = HostRun.Gems;
        /// <summary>
        /// Prefixes of screen lines, which read "path (x, y): text"; asserting on prefix plus value
        /// pins both the element and what it shows.
        /// </summary>
        const string Stamina = "Top/Tili/ButtonTili/Labeltili (0, 0): ";
        const string Mail = "dlgMail/Panel/GameObject/List/Grid/";
        const string Friend = "dlgFriend/Panel/List/Grid/FriendBox/";
        const string Top = "dlgTopList/Panel/List/Grid/TopListBox/";

        [Fact]
        public void LoginFromTheStartTakesGuidGemsAndItemsFromTheServer_ANewDeviceGetsThemBack()
        {
            using (var server = new GameServerRun())
            using (var host = server.Host())
            using (var device = server.Host())
            {
                // The first mail holds 20 gems and 2 of item 1 (Shuffle).
                string first = HostRun.LastScreen(host.Run(NewPlayer + "click ButtonMail;wait 1;click " + Mail + "box01/Button-jieshou;wait 2;screen"));
                // The player starts with 100 gems (see the shop test), and receiving the first
                // mail adds 20: 100 + 20 = 120.
                Assert.Contains("nivo01 (0, 0): b2", first);
                Assert.Contains(Gems + "120\n", first);
                JsonObject prefs = host.Saved();
                Assert.Equal("10001", (string)prefs["guid"]);
                Assert.Equal("player10001", (string)prefs["accoun"]);
                Assert.Equal(2, (int)prefs["PropTools1"]);
                // Every sync that the player's changes sent (profile, items) was answered.
                int syncs = Regex.Matches(host.Log, "_NET_SEND_ : Packet_SyncDataSend_").Count;
                Assert.True(syncs >= 2, host.Log);
                Assert.Equal(syncs, Regex.Matches(host.Log, "_NET_RECV_ : elPacket_Sync_Message").Count);

                // Another device that knows only the account: the login's reply brings the rest.
                Directory.CreateDirectory(device.Prefs);
                // The second device's prefs hold only the account key, so the guid, gems and items
                // it shows must come from the server's login reply.
                File.WriteAllText(Path.Combine(device.Prefs, "PlayerPrefs.json"), "{\"accoun\":\"player10001\"}");
                string second = HostRun.LastScreen(device.Run(Again + "screen"));
                Assert.Contains("nivo01 (0, 0): b2", second);
                Assert.Contains(Gems + "120\n", second);
                prefs = device.Saved();
                Assert.Equal("10001", (string)prefs["guid"]);
                Assert.Equal(2, (int)prefs["PropTools1"]);
            }
        }

        [Fact]
        public void WithTheServerStoppedTheGameGoesOnOffline_StartedAgainTheNextRequestConnects()
        {
            // The first step runs with nothing listening on the port, so the new player sees 0
            // gems offline rather than the server's 100.
            using (var server = new GameServerRun(start: false))
            using (var host = server.Host())
            {
                // Each step's action runs after that step's screen: start the server, then stop it
                // after the friend list loaded, then start it again before the last shop click.
                string[] screens = RunInSteps(host,
                    (NewPlayer + "screen", server.Start),
                    ("click ButtonTop;wait 2;screen", server.Stop),
                    ("click dlgFriend/Panel/Button-close;click ButtonShop;wait 2;screen", server.Start),
                    ("click ButtonShop;wait 2;screen", null));
                Assert.Contains("nivo01 (0, 0): b2", screens[0]);
                Assert.Contains(Gems + "0\n", screens[0]);
                // The server's login goes ahead of the request.
                Assert.Contains(Friend + "LabelName (0, 0): Lily", screens[1]);
                Assert.Contains(Gems + "100\n", screens[1]);
                // With the server stopped, the shop click opens no shop dialog and the main screen
                // stays.
                Assert.DoesNotContain("dlgShop", screens[2]);
                Assert.Contains("nivo01 (0, 0): b2", screens[2]);
                Assert.Contains("dlgShop/Panel/panel/shopping/team01/item01/Label_name (0, 0): Shuffle", screens[3]);
                // `(?s)` lets `.` cross lines. The order shows a login (102) before the friend
                // request (230), a restart, and a fresh login before the shop request (310).
                Assert.Matches("(?s)recv 102 .*recv 230 .*GameServer listening.*recv 102 .*recv 310 ", server.Output);

                // A reply cut off half-way drops the line: the next request connects again and reads its replies whole.
                int cut = 0;
                // The `cut++ == 0` test runs only for friend-list replies, thanks to `&&`, so only
                // the first one is cut to its first half, for example 60 bytes to 30.
                using (var relay = new RewardTests.Relay(server.Port, type => type == (ushort)FenvoBex.PacketType.ePacketFriendListSC && cut++ == 0, f => f.Take(f.Length / 2).ToArray()))
                {
                    // This host's environment now names the relay, so every later run in this test
                    // goes through it.
                    host.Env["GAME_SERVER_PORT"] = relay.Port.ToString();
                    // The first Top click gets the truncated reply; the second has to reconnect
                    // and receive a whole list for Lily to show.
                    string again = LastScreen(host.Run(Again + "click ButtonTop;wait 2;click ButtonTop;wait 2;screen"));
                    Assert.Contains(Friend + "LabelName (0, 0): Lily", again);
                }
            }
        }

        [Fact]
        public void ShopListsToolsAndSellsThemForGems_GemPacksGoToTheBillingWhichAnswersUnpaid()
        {
            using (var server = new GameServerRun())
            using (var host = server.Host())
            {
                const string shop = "dlgShop/Panel/panel/shopping/";
                // One run: open the shop, buy the first tool and confirm, then switch to the gem
                // tab and press a gem pack button.
                string output = host.Run(NewPlayer + "click ButtonShop;wait 2;screen;"
                    + "click " + shop + "team01/item01;wait 0.5;click dlgShop/dlgBuy/panel/btnConfirm/Button;wait 1.9;screen;"
                    + "click dlgShop/Panel/ToggleGem;wait 2;click dlgShop/Panel/money/Button02;wait 1;screen");
                string[] screens = Screens(output);
                Assert.Contains(shop + "team01/item01/Label_name (0, 0): Shuffle", screens[0]);
                Assert.Contains(shop + "team01/item01/jiage1 (0, 0): 10", screens[0]);
                Assert.Contains(shop + "team03/item03/Label_name (0, 0): Continue", screens[0]);
                Assert.Contains(Gems + "100\n", screens[0]);

                Assert.Contains("dlgBox/Panel/Label (0, 0): Purchase successful!", screens[1]);
                // The purchase takes the listed price of 10: 100 − 10 = 90 gems, shown both in the
                // top bar and in the shop header.
                Assert.Contains(Gems + "90\n", screens[1]);
                Assert.Contains("dlgShop/Panel/TopShop/Baoshi/ButtonBaoshi01/Label (0, 0): 90", screens[1]);
                // One Shuffle (item 1) bought means the saved count for tool 1 is 1.
                Assert.Equal(1, (int)host.Saved()["PropTools1"]);

                Assert.Contains("dlgShop/Panel/money/Button05 (0, 0): [button]", screens[2]);
                // The gem pack goes to billing, which reports it unpaid, so the purchase fails and
                // the gem count stays at 90.
                Assert.Contains("dlgBox/Panel/Label (0, 0): Purchase failed.", screens[2]);
                Assert.Contains(Gems + "90\n", screens[2]);
            }
        }

        [Fact]
        public void StaminaIsBoughtWithGems()
        {
            using (var server = new GameServerRun())
            using (var host = server.Host())
            {
                const string Buy = "dlgTiligoumai/Panel/tiligoumai/Button-tili";
                // Opens the stamina dialog, then presses its third buy button.
                string[] screens = Screens(host.Run(NewPlayer + "click Tili/ButtonTili;wait 1;screen;click " + Buy + "3;wait 1.9;screen"));
                // Buttons 1 and 3 both buy item 11: the price shown is the price taken.
                Assert.Contains(Buy + "2/money (0, 0): 10", screens[0]);
                Assert.Contains(Buy + "3/money (0, 0): 5", screens[0]);
                Assert.Contains("dlgBox/Panel/Label (0, 0): Purchase successful!", screens[1]);
                Assert.Contains(Stamina + "6\n", screens[1]);
                // Button 3's shown price of 5 is what is taken: 100 − 5 = 95.
                Assert.Contains(Gems + "95\n", screens[1]);
            }
        }

        [Fact]
        public void MailsAreListedReceivedOneOrAllAndDeleted()
        {
            using (var server = new GameServerRun())
            using (var host = server.Host())
            {
                // Each action is followed by closing the notice box (`ButtonOk`) before the next
                // click, because the box would otherwise still be showing.
                string output = host.Run(NewPlayer + "click ButtonMail;wait 1;screen;"
                    + "click " + Mail + "box01/Button-jieshou;wait 1.9;screen;"
                    + "click dlgBox/Panel/ButtonOk;click dlgMail/Panel/GameObject/Button-JieShou;wait 1.9;screen;"
                    + "click dlgBox/Panel/ButtonOk;click " + Mail + "box01/Button-shanchu;wait 1.9;screen;"
                    + "click dlgBox/Panel/ButtonOk;click dlgMail/Panel/GameObject/Button-ShanChu;wait 1.9;screen");
                string[] screens = Screens(output);
                Assert.Contains(Mail + "box01/Label (0, 0): System sent you Gems", screens[0]);
                Assert.Contains(Mail + "box02/Label (0, 0): Lily sent you Stamina", screens[0]);
                Assert.Contains(Mail + "box02/LabelCount (0, 0): 2", screens[0]);
                Assert.Contains(Gems + "100\n", screens[0]);

                Assert.Contains("dlgBox/Panel/Label (0, 0): Attachment received.", screens[1]);
                Assert.Contains(Gems + "120\n", screens[1]);
                // A received mail stays listed with its attachment shown as None; receiving it
                // does not delete it.
                Assert.Contains(Mail + "box01/Label (0, 0): System sent you None", screens[1]);
                Assert.Contains(Mail + "box02/Label (0, 0): Lily sent you Stamina", screens[1]);

                Assert.Contains(Stamina + "7\n", screens[2]);
                // Receive-all takes the attachment still left on the second mail.
                Assert.Contains(Mail + "box02/Label (0, 0): Lily sent you None", screens[2]);

                // A delete asks for the list again: the rows left move up, and none after all are.
                Assert.Contains("dlgBox/Panel/Label (0, 0): Mail deleted.", screens[3]);
                Assert.Contains(Mail + "box01/Label (0, 0): Lily sent you None", screens[3]);
                Assert.DoesNotContain(Mail + "box02/Label", screens[3]);
                Assert.Contains("dlgBox/Panel/Label (0, 0): Mail deleted.", screens[4]);
                Assert.DoesNotContain(Mail + "box01/Label", screens[4]);
                // At least two list requests (224) with replies (225), in that order, show that
                // each delete fetched the list again.
                Assert.Matches("(?s)recv 224 .*reply 225 .*recv 224 .*reply 225 ", server.Output);
            }
        }

        [Fact]
        public void FriendsAreListedGivenStaminaAddedAndDeleted()
        {
            using (var server = new GameServerRun())
            using (var host = server.Host())
            {
                // Opens friends, gives stamina to the first row, opens the candidate list, adds
                // the first candidate, switches to the delete view and deletes the first row.
                string output = host.Run(NewPlayer + "click ButtonTop;wait 1.5;screen;"
                    + "click FriendBox/ButtonTili;wait 1;screen;"
                    + "click dlgFriend/Panel/ButtonAdd;wait 1.5;screen;"
                    + "click FriendBox/ButtonAdd;wait 1.5;screen;"
                    + "click dlgFriend/Panel/ButtonDel;wait 2.5;screen;"
                    + "click FriendBox/ButtonDel;wait 1.5;screen");
                string[] screens = Screens(output);
                Assert.Contains(Friend + "LabelName (0, 0): Lily", screens[0]);
                Assert.Contains(Friend + "LabelGuanKa (0, 0): 8", screens[0]);
                Assert.Contains(Friend + "ButtonTili (0, 0): [button]", screens[0]);
                // Rows sit 100 units apart in y: row n (from 0) is at −100·n, so Tom at −100 is
                // the second row.
                Assert.Contains(Friend + "LabelName (0, -100): Tom", screens[0]);
                Assert.Contains(Friend + "ButtonTili (0, -100): [button]", screens[0]);

                // After the gift only the first row loses its stamina button; request 236 on the
                // server marks the gift.
                Assert.DoesNotContain(Friend + "ButtonTili (0, 0)", screens[1]);
                Assert.Contains(Friend + "ButtonTili (0, -100): [button]", screens[1]);
                Assert.Contains("recv 236 ", server.Output);

                // Candidates: players who are not friends yet.
                Assert.Contains(Friend + "LabelName (0, 0): Mia", screens[2]);
                Assert.Contains(Friend + "ButtonAdd (0, 0): [button]", screens[2]);
                // Max at −300 is the fourth candidate row.
                Assert.Contains(Friend + "LabelName (0, -300): Max", screens[2]);
                Assert.DoesNotContain("Lily", screens[2]);

                Assert.Contains("dlgBox/Panel/Label (0, 0): Friend added.", screens[3]);
                Assert.DoesNotContain("Mia", screens[3]);
                Assert.Contains(Friend + "LabelName (0, 0): Leo", screens[3]);

                // The notice closes by itself after 2 s; while a box shows, a row's buttons do nothing.
                Assert.Contains(Friend + "LabelName (0, -200): Mia", screens[4]);
                Assert.Contains(Friend + "ButtonDel (0, 0): [button]", screens[4]);

                Assert.Contains("dlgBox/Panel/Label (0, 0): Friend removed.", screens[5]);
                Assert.DoesNotContain("Lily", screens[5]);
                Assert.Contains(Friend + "LabelName (0, 0): Tom", screens[5]);

                // A server that turns the add down (result 1): no notice, and the candidate stays.
                using (var relay = new RewardTests.Relay(server.Port, type => type == (ushort)FenvoBex.PacketType.ePacketFriendAddSC, f => { if (f[12] == 1) f[13] = 1; return f; }))
                {
                    host.Env["GAME_SERVER_PORT"] = relay.Port.ToString();
                    string refused = LastScreen(host.Run(Again + "click ButtonTop;wait 1.5;click dlgFriend/Panel/ButtonAdd;wait 1.5;click FriendBox/ButtonAdd;wait 1.5;screen"));
                    // A refused add shows no notice box, and the candidate's add button is still
                    // there.
                    Assert.DoesNotContain("dlgBox", refused);
                    Assert.Contains(Friend + "ButtonAdd (0, 0): [button]", refused);
                }
            }
        }

        [Fact]
        public void StaminaGoesToAFriendOnceADay()
        {
            using (var server = new GameServerRun())
            using (var host = server.Host())
            {
                // Gives stamina, then reopens the list in the same run to see that the button is
                // gone.
                string[] screens = Screens(host.Run(NewPlayer + "click ButtonTop;wait 1.5;click FriendBox/ButtonTili;wait 1;click ButtonTop;wait 1.5;screen"));
                Assert.Contains(Friend + "LabelName (0, 0): Lily", screens[0]);
                Assert.DoesNotContain(Friend + "ButtonTili (0, 0)", screens[0]);

                // `Again` runs the host again on the same prefs, and the gift is still spent.
                string same = HostRun.LastScreen(host.Run(Again + "click ButtonTop;wait 1.5;screen"));
                Assert.Contains(Friend + "LabelName (0, 0): Lily", same);
                Assert.DoesNotContain(Friend + "ButtonTili (0, 0)", same);

                // The last start was two days ago: Player.ClearDay starts a new day's gifts.
                string file = Path.Combine(host.Prefs, "PlayerPrefs.json");
                JsonObject prefs = host.Saved();
                // The login time is moved back two days and written back to the prefs file the
                // next run reads.
                prefs["LastLoginTime"] = DateTime.Now.AddDays(-2).ToString();
                File.WriteAllText(file, prefs.ToJsonString());
                string next = HostRun.LastScreen(host.Run(Again + "click ButtonTop;wait 1.5;screen"));
                Assert.Contains(Friend + "ButtonTili (0, 0): [button]", next);
            }
        }

        [Fact]
        public void TheEnterMenuShowsTheLevelsTopListOfFriendsAndOfTheWorld()
        {
            using (var server = new GameServerRun())
            using (var host = server.Host())
            {
                // Clicking the level opens its top list on the friends tab, then the world tab,
                // then friends again.
                string[] screens = Screens(host.Run(NewPlayer + "click nivo01;wait 2;screen;"
                    + "click dlgTopList/Panel/ToggleWorld;wait 1.5;screen;click dlgTopList/Panel/ToggleFriend;wait 1.5;screen"));
                Assert.Contains(Top + "LabelName (0, 0): Lily", screens[0]);
                Assert.Contains(Top + "LabelFen (0, 0): 5648", screens[0]);
                Assert.Contains(Top + "No (0, 0): 1", screens[0]);
                Assert.Contains(Top + "LabelName (0, -100): Tom", screens[0]);
                Assert.DoesNotContain("Max", screens[0]);

                Assert.Contains(Top + "LabelName (0, 0): Max", screens[1]);
                Assert.Contains(Top + "LabelFen (0, 0): 9243", screens[1]);
                Assert.Contains(Top + "LabelName (0, -100): Lily", screens[1]);
                // The fourth row, at y −300, shows rank 4.
                Assert.Contains(Top + "LabelNo (0, -300): 4", screens[1]);
                Assert.Contains(Top + "LabelName (0, -500): Zoe", screens[1]);

                Assert.Contains(Top + "LabelName (0, 0): Lily", screens[2]);
                Assert.DoesNotContain("Max", screens[2]);
                // The friends tab has no third row, which would sit at y −200.
                Assert.DoesNotContain(Top + "LabelName (0, -200)", screens[2]);
            }
        }

        /// <summary>
        /// Runs the host as HostRun does, but in steps: each step's lines end with a `screen`, and
        /// once that has printed, the step's action (e.g. starting or stopping the server) runs
        /// before the next step's lines. Returns each step's last screen.
        /// </summary>
        static string[] RunInSteps(HostRun host, params (string lines, Action then)[] steps)
        {
            // Starts Host.dll itself instead of calling `HostRun.Run`, so a single host process
            // lives through all the steps.
            var psi = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll"))
            {
                RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
            };
            // The prefs folder and all of the host's environment, including the server port, are
            // passed on as in a normal host run.
            psi.Environment["GAME_PREFS_DIR"] = host.Prefs;
            foreach (var kv in host.Env) psi.Environment[kv.Key] = kv.Value;
            var screens = new string[steps.Length];
            using (Process p = Process.Start(psi))
            {
                // Standard error is drained in the background so that a full pipe cannot stall the
                // host while standard output is being read.
                var err = p.StandardError.ReadToEndAsync();
                for (int i = 0; i < steps.Length; i++)
                {
                    // Semicolons become separate input lines. The trailing `wait 0` is a marker
                    // whose echo ends this step's reading.
                    p.StandardInput.Write(steps[i].lines.Replace(";", "\n") + "\nwait 0\n");
                    p.StandardInput.Flush();
                    var output = new StringBuilder();
                    string line;
                    while ((line = p.StandardOutput.ReadLine()) != null && line != "> wait 0") output.AppendLine(line);
                    screens[i] = HostRun.LastScreen(output.ToString());
                    // The action runs only after the step's output has been read, so a server
                    // started or stopped here takes effect before the next step's lines are sent.
                    if (steps[i].then != null) steps[i].then();
                }
                // Ends the host, drains any remaining output, and allows 120 s for the exit; past
                // that the host is killed and a timeout is thrown.
                p.StandardInput.Write("quit\n");
                p.StandardInput.Close();
                p.StandardOutput.ReadToEnd();
                if (!p.WaitForExit(120000)) { p.Kill(); throw new TimeoutException(); }
                // Waits for the background read of standard error to finish; its text is not used.
                err.Wait();
            }
            return screens;
        }
    }
}
