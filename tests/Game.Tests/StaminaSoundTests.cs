using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    public class StaminaSoundTests
    {
        const string ToMap = "wait 2;click ButtonTouch;wait 1;click dlgChoose/panel/jinniu;click dlgChoose/panel/ButtonRandom;click dlgChoose/panel/ButtonOK;wait 12;";
        const string PlayLevel1 = "click nivo01;wait 2;click ButtonStart;wait 8;";

        [Fact]
        public void ALevelCostsOneStamina_TheCountdownRunsInGameTime_LeftMidWayItCostsOneMore_TimeAwayBringsItBack()
        {
            using (var host = new HostRun())
            {
                string output = host.Run(ToMap + PlayLevel1 + "screen;wait 10;screen");
                string before = Screen(output, 0), after = Screen(output, 1);
                Assert.Contains("LifeManager/lifes (0, 0): 4", after);
                Assert.Equal(10, Timer(before) - Timer(after));
                Assert.Contains("DCLevels.begin 1,1", host.Log);   // the analytics stand-in's record of the level

                // The game was left in the level: the next start charges the life it owes.
                string again = HostRun.LastScreen(host.Run("wait 2;click ButtonTouch;wait 12;screen"));
                Assert.Contains("Top/Tili/ButtonTili/Labeltili (0, 0): 3", again);

                // Moves LifeManager's saved moment of full stamina ("year"… "seconds") back, as if the
                // player had been away that long; with a count, also the last pause ("yearM"…) and
                // what was then left on the countdown.
                string file = Path.Combine(host.Prefs, "PlayerPrefs.json");
                void Away(int seconds, int? count)
                {
                    JsonObject prefs = host.Saved();
                    foreach (string m in count == null ? new[] { "" } : new[] { "", "M" })
                    {
                        DateTime at = new DateTime((int)prefs["year" + m], (int)prefs["month" + m], (int)prefs["day" + m], (int)prefs["hours" + m], (int)prefs["minutes" + m], (int)prefs["seconds" + m]).AddSeconds(-seconds);
                        prefs["year" + m] = at.Year; prefs["month" + m] = at.Month; prefs["day" + m] = at.Day;
                        prefs["hours" + m] = at.Hour; prefs["minutes" + m] = at.Minute; prefs["seconds" + m] = at.Second;
                    }
                    if (count != null) prefs["count"] = count;
                    File.WriteAllText(file, prefs.ToJsonString());
                }

                // Left with 1700 s on the countdown and away 2000 s: one life comes back, not two.
                Away(2000, 1700);
                string away = HostRun.LastScreen(host.Run("wait 2;click ButtonTouch;wait 12;screen"));
                Assert.Contains("Top/Tili/ButtonTili/Labeltili (0, 0): 4", away);

                // 61 minutes (two lives) pass on the device before the next start: the saved moment
                // of full stamina (counted on from the clock by game time, which the host runs
                // faster than the clock) is then that much nearer, here past.
                Away(61 * 60, null);

                string later = HostRun.LastScreen(host.Run("wait 2;click ButtonTouch;wait 12;screen"));
                Assert.Contains("Top/Tili/ButtonTili/Labeltili (0, 0): 5", later);
                Assert.Contains("Top/Tili/ButtonTili/Labeltime (0, 0): max", later);
            }
        }

        [Fact]
        public void MusicLoopsAndClicksSound_WithBothSwitchedOffNothingIsHeard()
        {
            using (var host = new HostRun())
            {
                string[] on = Sounds(host.Run(ToMap + "sounds;" + PlayLevel1 + "sounds"));
                Assert.Contains("musicMapa (loop)", on[0]);
                Assert.Contains("soundClick", on[0]);
                Assert.Contains("soundEnter", on[1]);
                Assert.Contains("musicGame1 (loop)", on[1]);

                string[] off = Sounds(host.Run("wait 2;click ButtonTouch;wait 12;click ButtonSet;wait 1;click dlgSetting/Panel/ButtonMusic;"
                    + "click dlgSetting/Panel/ButtonSound;click dlgSetting/Panel/Button-close;sounds;" + PlayLevel1 + "sounds"));
                Assert.Equal("played: ", off[1]);

                string[] next = Sounds(host.Run("wait 2;sounds;click ButtonTouch;wait 12;sounds"));
                Assert.Equal(new[] { "played: ", "played: " }, next);
            }
        }

        [Fact]
        public void TheHoroscopeStandInsScoreIsTheDestinyAndDiscountsTheLevelsBoosters()
        {
            int port;
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            var psi = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Horoscope.dll")) { RedirectStandardOutput = true };
            psi.Environment["HOROSCOPE_PORT"] = port.ToString();
            using (Process horoscope = Process.Start(psi))
            using (var host = new HostRun())
            {
                try
                {
                    Assert.StartsWith("horoscope stand-in on", Line(horoscope));
                    host.Env["GAME_HOST_MAP"] = "apis.haoservice.com=127.0.0.1:" + port;
                    string output = host.Run(ToMap + "click Buttonluck;wait 1;screen;click dlgLuck/Panel/Button-close;click nivo01;wait 2;screen");

                    // What the stand-in answered for the player's sign (Taurus) today.
                    string answer = Line(horoscope);
                    Assert.StartsWith("金牛座 today: ", answer);
                    int score = int.Parse(Regex.Match(answer, "\"all\":\"(\\d+)%\"").Groups[1].Value);

                    Assert.Contains("dlgLuck/Panel/LabelAll (0, 0): Overall" + score, Screen(output, 0));
                    // Level 1's first booster costs 60: 80% above a score of 40, half above 80.
                    int price = score > 80 ? 30 : score > 40 ? 48 : 60;
                    Assert.Contains("dlgEnterMenu/panel/all/item01/label_fen (0, 30): " + price, Screen(output, 1));
                }
                finally { horoscope.Kill(); }
            }
        }

        static string Line(Process p)
        {
            var read = p.StandardOutput.ReadLineAsync();
            Assert.True(read.Wait(20000), "no line from the horoscope stand-in");
            return read.Result;
        }

        /// <summary>The lines printed by the n-th `screen` of the output.</summary>
        static string Screen(string output, int n)
        {
            string[] parts = output.Split("> screen\n");
            string rest = parts[n + 1];
            int j = rest.IndexOf("> ", StringComparison.Ordinal);
            return j < 0 ? rest : rest.Substring(0, j);
        }

        /// <summary>The seconds left on LifeManager's countdown in a screen.</summary>
        static int Timer(string screen)
        {
            Match m = Regex.Match(screen, @"LifeManager/lifeTimer \(0, 0\): (\d+):(\d+)");
            Assert.True(m.Success, screen);
            return int.Parse(m.Groups[1].Value) * 60 + int.Parse(m.Groups[2].Value);
        }

        /// <summary>The lines that the `sounds` inputs printed.</summary>
        static string[] Sounds(string output)
        {
            var lines = new System.Collections.Generic.List<string>();
            foreach (string line in output.Split('\n')) if (line.StartsWith("played: ")) lines.Add(line);
            return lines.ToArray();
        }
    }
}
