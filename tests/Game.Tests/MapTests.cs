/*
 * Drives the game through HostRun scripts of semicolon-separated inputs (wait, click on an object
 * path, key, screen) and checks the text that each `screen` input prints. Player makes a profile
 * by running the first start through the sign chooser, then edits PlayerPrefs.json before the
 * test's own runs. Those runs begin with the shorter Start script, which has no chooser clicks and
 * so relies on that saved profile.
 */
using System.IO;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    public class MapTests
    {
        const string Start = "wait 2;click ButtonTouch;wait 12;";

        /// <summary>A new player, then values saved under the game's own keys (gold, stamina, results…) as a run would leave them.</summary>
        internal static HostRun Player(params (string key, int value)[] saved)
        {
            var host = new HostRun();
            // This run picks a sign on dlgChoose so that a PlayerPrefs.json exists for the lines
            // below to read and change.
            host.Run("wait 2;click ButtonTouch;wait 1;click dlgChoose/panel/jinniu;click dlgChoose/panel/ButtonRandom;click dlgChoose/panel/ButtonOK;wait 12");
            string file = Path.Combine(host.Prefs, "PlayerPrefs.json");
            // Given keys overwrite or add to what the run saved, and the file is written back
            // before the caller's next Run so that run starts from these values.
            JsonObject prefs = host.Saved();
            foreach (var (key, value) in saved) prefs[key] = value;
            File.WriteAllText(file, prefs.ToJsonString());
            return host;
        }

        [Fact]
        public void TheMapShowsSavedResults_ALevelOpensItsEnterMenu_ABoosterIsBoughtWithGoldAtTheDestinyDiscount()
        {
            // PropTools9 is shown as the gold label and PropTools11 as the stamina label. The 100
            // destiny values bring item01's price to 30, so buying it and starting leaves 200 − 30
            // = 170 gold.
            using (HostRun host = Player(("Levelstar1", 3), ("LevelScore1", 4200), ("PropTools9", 200), ("PropTools11", 4),
                ("DestinyLove", 100), ("DestinyMoney", 100), ("DestinyWork", 100)))
            {
                string output = host.Run(Start + "screen;click nivo01;wait 1;screen;click item01;click ButtonStart;wait 3");
                // The map is the screen printed before the level is clicked, so the output is cut
                // at that input before LastScreen picks the last screen.
                string map = HostRun.LastScreen(output.Substring(0, output.IndexOf("> click nivo01")));
                Assert.Contains("nivo01/Show03 (0, 0): xing", map);
                Assert.Contains("nivo02/model_jixiangwu02 (0, 0): jixiangwu02", map);
                Assert.Contains("nivo03/onLock (0, 0): suo", map);
                Assert.Contains("Money/ButtonMoney/Label (0, 0): 200", map);
                Assert.Contains("Labeltili (0, 0): 4", map);
                Assert.Matches(new Regex(@"Labeltime \(0, 0\): \d\d:\d\d"), map);

                string menu = HostRun.LastScreen(output);
                Assert.Contains("spriteinfo/sprite_mubiao (0, 30): point", menu);
                Assert.Contains("star03/sprite_stra02 (0, 30): xing", menu);
                Assert.Contains("HighScoreST (0, 30): 4200", menu);
                Assert.Contains("item01/sprite_item (0, 30): item07", menu);
                Assert.Contains("item01/label_fen (0, 30): 30", menu);
                Assert.Contains("GameObject/ButtonStart (0, 30): [button]", menu);

                // A fresh run shows 170, so the gold spent on the booster was saved.
                Assert.Contains("Money/ButtonMoney/Label (0, 0): 170", HostRun.LastScreen(host.Run(Start + "screen")));
            }
        }

        [Fact]
        public void WithoutGoldStaminaOrEveryDayTicketsABoxSaysSo_AnEveryDayLevelTakesATicket()
        {
            // Stamina 0, no gold key, one ticket for everyday1 and none for everyday2.
            using (HostRun host = Player(("PropTools11", 0), ("EveryDayTicket1", 1), ("EveryDayTicket2", 0)))
            {
                string output = host.Run(Start + "click nivo01;wait 1;click item01;screen;click dlgBox/Panel/ButtonOk;screen;click dlgBox/Panel/ButtonOk;" +
                    "click ButtonStart;screen;click dlgBox/Panel/ButtonOk;screen;click dlgTiligoumai/Panel/Button-close;click panel/all/ButtonClose;wait 2;" +
                    "click everyday2;wait 1;click ButtonStart;screen;click dlgBox/Panel/ButtonOk;click panel/all/ButtonClose;wait 2;click everyday1;wait 1;click ButtonStart;wait 3;screen");
                // Splitting on the screen echo leaves the text before the first screen in element
                // 0, so screens[n] holds what the n-th screen printed plus the echoes of later
                // inputs. Here 1 is the gold box, 2 the box after accepting it, 3 the stamina box,
                // 4 the stamina shop, 5 the empty-ticket box and 6 the level started from
                // everyday1.
                string[] screens = output.Split("> screen\n");
                Assert.Contains("dlgBox/Panel/Label (0, 0): Not enough gold. Get more?", screens[1]);
                Assert.DoesNotContain("item01/sprite_check01", screens[1]);
                Assert.Contains("dlgBox/Panel/Label (0, 0): No internet connection.", screens[2]);
                Assert.Contains("dlgBox/Panel/Label (0, 0): Not enough stamina. Get more?", screens[3]);
                Assert.Contains("dlgTiligoumai/Panel/tiligoumai/Button-tili1", screens[4]);
                Assert.Contains("dlgBox/Panel/Label (0, 0): No tickets left for this event today.", screens[5]);
                Assert.DoesNotContain("nivo01", screens[6]);

                // everyday1's single ticket was spent by the start above, so a new run is refused.
                string again = HostRun.LastScreen(host.Run(Start + "click everyday1;wait 1;click ButtonStart;screen"));
                Assert.Contains("dlgBox/Panel/Label (0, 0): No tickets left for this event today.", again);
            }
        }

        [Fact]
        public void BackSwitchesToTheActivityMapAndBack_ClosedDialogsLetTheEnterMenuOpen()
        {
            using (HostRun host = Player())
            {
                string output = host.Run(Start + "click ButtonBack;wait 4;screen;click event01;wait 1;screen;click panel/all/ButtonClose;wait 2;click ButtonBack;wait 4;" +
                    "click ButtonStar;click dlgStar/Panel/Button-close;click ButtonMail;click dlgMail/Panel/Button-close;click Buttonluck;wait 1;screen;click dlgLuck/Panel/Button-close;" +
                    "click nivo01;wait 1;click Button-shuoming2;wait 1;screen;click dlgHelptips/Panel/Button-close;wait 1;screen");
                // Screens 1 and 2 are the activity map and its event01 menu, 3 the luck dialog
                // over the level map, 4 the help tips and 5 the enter menu left open after closing
                // them.
                string[] screens = output.Split("> screen\n");
                Assert.Contains("ActiviPanel/Down01/di/group/event01 (0, 0): 11_weikaiqi", screens[1]);
                Assert.Contains("ButtonBack/Background (0, 0): hud_fanhang", screens[1]);
                Assert.DoesNotContain("nivo01", screens[1]);
                Assert.Contains("spriteinfo/guanqiamubiao (0, 30): Clear every candy from the board", screens[2]);
                Assert.DoesNotContain("star01/sprite_stra02", screens[2]);
                Assert.Contains("dlgLuck/Panel/LabelAll", screens[3]);
                Assert.Contains("nivo01 (0, 0): b2", screens[3]);
                Assert.Contains("ButtonBack/Background (0, 0): hud_tanxian", screens[3]);
                Assert.Contains("itemshuoming01/tips01", screens[4]);
                Assert.DoesNotContain("dlgHelptips", screens[5]);
                Assert.Contains("spriteinfo/Level (0, 30): 1", screens[5]);
            }
        }

        [Fact]
        public void QuitButtonsAndEscapeEndTheGame()
        {
            using (HostRun host = Player())
            {
                // Each quit ends the run, so the output stops at the echo of the quitting input
                // and the later screen never prints.
                Assert.EndsWith("> click Top/ButtonClose\n", host.Run(Start + "click Top/ButtonClose;wait 1;screen"));
                Assert.EndsWith("> key escape\n", host.Run(Start + "click ButtonSet;wait 1;key escape;wait 1;screen"));

                // This script leaves out Start's ButtonTouch click and quits from the title screen
                // after closing the About dialog.
                Assert.EndsWith("> click ButtonQuit\n", host.Run("wait 2;click ButtonAbout;click dlgAbout/Panel/Button-close;click ButtonQuit;wait 1;screen"));
            }
        }
    }
}
