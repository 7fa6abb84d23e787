/*
 * Plays each level kind through the host program and checks what its screens and saved prefs show.
 * Each test builds a player from saved key/value pairs with MapTests.Player, often through Won. It
 * then either runs a whole script at once with HostRun.Run, or keeps the host alive in a LiveHost
 * and reads the board between moves. Board turns a `screen` dump into cells and picks the drag for
 * a swap, so every move follows the board the last screen showed. A HostRun's Env and resource
 * copies must be set before a LiveHost starts, because LiveHost reads them only when it starts the
 * process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;
using static Game.Tests.HostRun;

namespace Game.Tests
{
    /// <summary>
    /// The board's level kinds, items, boosters, the sign skill, pause and the tutorials, each played
    /// from the start through the host. The player is a Taurus (palette: Taurus, scorpio, virgo,
    /// Capricornus, Cancer); earlier levels stand as won through the game's own save keys.
    /// </summary>
    public class LevelKindTests
    {
        /// <summary>
        /// Reaches the map for a player who already exists, with no sign choice as in
        /// HostRun.NewPlayer; the text is the same as HostRun.Again.
        /// </summary>
        const string Map = "wait 2;click ButtonTouch;wait 12;";

        /// <summary>
        /// Marks levels 1 to `levels` as won with 3 stars each, then appends the extra pairs;
        /// Won(2, ("PropTools9", 1000)) gives Levelstar1=3, Levelstar2=3, PropTools9=1000, and
        /// Won(0) gives only the extras.
        /// </summary>
        static (string, int)[] Won(int levels, params (string, int)[] more)
        {
            return Enumerable.Range(1, levels).Select(l => ("Levelstar" + l, 3)).Concat(more).ToArray();
        }

        [Fact]
        public void ATimedLevelRunsItsClockFromTheFirstTouchAndEndsAtZero_ExtraTimeIsBoughtBefore()
        {
            // PropTools9 is the stock that boosters are paid from (see the booster test), so 1000
            // is enough for item01, which is clicked before ButtonStart.
            using (HostRun host = MapTests.Player(Won(1, ("PropTools9", 1000))))
            {
                // s[0] is taken after the tutorial closes and s[1] five seconds later, both before
                // any touch; the drag at 35 35 is a tap on the default bottom-left cell that
                // starts the clock, s[2] is taken ten seconds after it, and s[3] another 102
                // seconds later.
                string[] s = Screens(host.Run(Map + "click nivo02;wait 2;click item01;click ButtonStart;wait 10;click yindao4xiaolist;wait 3;screen;wait 5;screen;" +
                    "drag 35 35 35 35;wait 10;screen;wait 102;screen"));
                Assert.Equal("Time", Shown(s[0], "LabelText"));
                Assert.Equal("01:45", Shown(s[0], "timeText"));
                // No touch has come yet, so five seconds pass with the clock unchanged.
                Assert.Equal("01:45", Shown(s[1], "timeText"));
                // About ten seconds after the touch, 1:45 has dropped to somewhere from 1:30 to
                // 1:39; the optional leading 0 accepts either clock format.
                Assert.Matches(@"^0?1:3\d$", Shown(s[2], "timeText"));
                // By now at least 112 seconds have passed since the touch, more than the 105 on
                // the clock, so it stands at zero and the continue offer is open.
                Assert.Matches(@"^0?0:00$", Shown(s[3], "timeText"));
                Assert.Equal("Continue with 15 more seconds", Shown(s[3], "dlgContinue/Lablecontinu"));
            }
        }

        [Fact]
        public void AJellyLevelPeelsTheJellyUnderEachClear()
        {
            using (HostRun host = MapTests.Player(Won(5)))
            using (var game = new LiveHost(host))
            {
                game.Send(Map + "click nivo06;wait 2;click ButtonStart;wait 12");
                string first = game.Screen();
                Assert.Equal("Clear all the jelly", Shown(first, "scoreText22"));
                // The jelly counter and the number of jelly pictures both start at 16, and the end
                // of the test checks that they still agree.
                Assert.Equal("16", Shown(first, "obj_collect01/Label"));
                Assert.Equal(16, Regex.Matches(first, "Grid/Jelly/ColorIcon").Count);
                string screen = first;
                for (int i = 0; i < 3; i++)
                {
                    // A new Board each round, because the previous swap changed the gems and
                    // cleared some jelly.
                    var board = new Board(screen);
                    HashSet<int> jellyRows = board.JellyRows;
                    // The swap prefers lines that lie in any row still holding jelly; the rows are
                    // copied out first, and only the cell's y is checked, not whether that cell
                    // itself has jelly.
                    game.Send(board.Swap((cell, colour) => jellyRows.Contains(cell.y)) + ";wait 5");
                    screen = game.Screen();
                }
                int left = int.Parse(Shown(screen, "obj_collect01/Label"));
                // At least one jelly peeled in three moves, and none was added.
                Assert.InRange(left, 0, 15);
                Assert.Equal(left, Regex.Matches(screen, "Grid/Jelly/ColorIcon").Count);
            }
        }

        [Fact]
        public void ACollectLevelCountsItsGoalPiecesDownInTheirJars()
        {
            using (HostRun host = MapTests.Player(Won(2)))
            using (var game = new LiveHost(host))
            {
                game.Send(Map + "click nivo03;wait 2;click ButtonStart;wait 10;click yindaoTxiaolist;wait 6");
                string screen = game.Screen();
                // The two goal colours are read from the first sprite of each jar, so the swap
                // below favours lines made of those colours after the swap.
                string[] goals = { Shown(screen, "obj_collect01/Item0"), Shown(screen, "obj_collect02/Item0") };
                Assert.Equal(new[] { "15", "15" }, new[] { Shown(screen, "obj_collect01/Label"), Shown(screen, "obj_collect02/Label") });
                for (int i = 0; i < 3; i++)
                {
                    game.Send(new Board(screen).Swap((cell, colour) => goals.Contains(colour)) + ";wait 5");
                    screen = game.Screen();
                }
                // Both jars start at 15, so at most 27 left means at least 3 goal pieces were
                // collected in three moves.
                int left = int.Parse(Shown(screen, "obj_collect01/Label")) + int.Parse(Shown(screen, "obj_collect02/Label"));
                Assert.InRange(left, 0, 27);
                // Three moves were made, and the counter must show 22.
                Assert.Equal("22", Shown(screen, "turnText"));
            }
        }

        [Fact]
        public void ABringDownLevelSavesAnAlienThatFallsOutOfTheBottomRow()
        {
            using (HostRun host = MapTests.Player(Won(3)))
            using (var game = new LiveHost(host))
            {
                game.Send(Map + "click nivo04;wait 2;click ButtonStart;wait 10;click yindao5xiaolist;wait 6");
                string screen = game.Screen();
                Assert.Equal("Save 2 aliens", Shown(screen, "scoreText22"));
                Assert.Equal("2", Shown(screen, "obj_collect01/Label"));
                // Up to 12 moves, stopping as soon as the counter leaves 2.
                for (int i = 0; i < 12 && Shown(screen, "obj_collect01/Label") == "2"; i++)
                {
                    var board = new Board(screen);
                    // Aliens are the cells typed DropDown; Swap never moves them itself, so they
                    // can only fall.
                    var aliens = board.Type.Where(t => t.Value == "DropDown").Select(t => t.Key).ToList();
                    // A cell is wanted when it lies in an alien's column below it (y counts up
                    // from the bottom), so clearing it lets the alien drop toward the bottom row.
                    game.Send(board.Swap((cell, colour) => aliens.Any(a => a.x == cell.x && a.y > cell.y)) + ";wait 5");
                    screen = game.Screen();
                }
                // Exactly one alien saved, not both, within the loop.
                Assert.Equal("1", Shown(screen, "obj_collect01/Label"));
            }
        }

        [Fact]
        public void ARocketLevelCountsItsRocketsDown()
        {
            using (HostRun host = MapTests.Player(Won(4)))
            using (var game = new LiveHost(host))
            {
                game.Send(Map + "click nivo05;wait 2;click ButtonStart;wait 10;click yindao22list;wait 6");
                string screen = game.Screen();
                // The jar's second sprite names the goal piece.
                Assert.Equal("Rocket", Shown(screen, "obj_collect01/Item1"));
                int start = int.Parse(Shown(screen, "obj_collect01/Label"));
                // Up to 8 moves until the counter reads 0.
                for (int i = 0; i < 8 && Shown(screen, "obj_collect01/Label") != "0"; i++)
                {
                    // Lines in the bottom three rows (y 0 to 2) are preferred.
                    game.Send(new Board(screen).Swap((cell, colour) => cell.y <= 2) + ";wait 5");
                    screen = game.Screen();
                }
                // The start count is checked only after the loop, so a bad start still reports the
                // final counter too.
                Assert.InRange(start, 1, 2);
                Assert.Equal("0", Shown(screen, "obj_collect01/Label"));
            }
        }

        [Fact]
        public void Level7WonShowsItsWinDialog_ItsStarsOnTheMap()
        {
            using (HostRun host = MapTests.Player(Won(6)))
            {
                // Level 7's table with its targets lowered and no killer bombs, so that a few swaps win it.
                string table = Path.Combine(host.OwnResources(), "Tables", "TableLevel7.txt");
                string[] lines = File.ReadAllLines(table);
                lines[16] = "100"; lines[17] = "150"; lines[18] = "200"; lines[22] = "0";
                File.WriteAllLines(table, lines);
                using (var game = new LiveHost(host))
                {
                    game.Send(Map + "click nivo07;wait 2;click ButtonStart;wait 10");
                    // Swaps until the log reports the win and waits for the win dialog, so a level
                    // that never ends fails the next assert rather than hanging.
                    string screen = game.PlayToTheWin();
                    Assert.NotNull(Shown(screen, "dlgWin/Panel/ScorePass"));
                    // Clicking next on the win dialog returns to the map, where level 7 must show
                    // all three stars.
                    string map = game.Send("click dlgWin/Panel/Normal/Button-next;wait 10;screen");
                    for (int i = 1; i <= 3; i++) Assert.Equal("xing", Shown(map, "nivo07/Show0" + i));
                }
            }
        }

        [Fact]
        public void KillerBombsAndChameleonsFallAtTheTablesRates_ABombCountsTheMovesDownAndLosesTheLevelAtZero_AChameleonChangesColourInPlace()
        {
            using (HostRun host = MapTests.Player(Won(6)))
            using (var game = new LiveHost(host))
            {
                game.Send(Map + "click nivo07;wait 2;click ButtonStart;wait 10");
                string screen = game.Screen();
                var board = new Board(screen);
                // The first board has no chameleon; the check later needs one to fall in with a
                // refill.
                Assert.DoesNotContain("Chameleon", board.Type.Values);
                var bombs = new List<string>();
                bool changed = false;
                // At most 12 moves, ending early once the lose dialog shows.
                for (int i = 0; i < 12 && Shown(screen, "dlgLose/Panel/Button-again") == null; i++)
                {
                    // The swap is chosen from `board`, which each round is set to the screen that
                    // the previous move produced.
                    game.Send(board.Swap() + ";wait 6");
                    screen = game.Screen();
                    // `next` is compared with the screen before this move: the check below looks
                    // for a column whose non-chameleon cells all kept their colours, with a cell
                    // that holds a chameleon on both screens but shows a different colour.
                    var next = new Board(screen);
                    // Records the countdown of every killerBomb on this screen in screen order,
                    // joined with spaces; a screen without bombs adds an empty string.
                    bombs.Add(string.Join(" ", Regex.Matches(screen, @"killerBomb\(Clone\) \([^)]*\): (\d+)").Select(m => m.Groups[1].Value)));
                    // A chameleon whose column kept its other gems stayed in its cell.
                    changed |= Enumerable.Range(0, 8).Any(x => Enumerable.Range(0, 8).All(y => board.Type.GetValueOrDefault((x, y)) == "Chameleon" || next.Type.GetValueOrDefault((x, y)) == "Chameleon" || board.Colour.GetValueOrDefault((x, y)) == next.Colour.GetValueOrDefault((x, y)))
                        && Enumerable.Range(0, 8).Any(y => board.Type.GetValueOrDefault((x, y)) == "Chameleon" && next.Type.GetValueOrDefault((x, y)) == "Chameleon" && board.Colour[(x, y)] != next.Colour[(x, y)]));
                    // The next round swaps on, and compares against, this newest board.
                    board = next;
                }
                // Two fell with the first refill at the table's count; a move whose swap came while the
                // board still fell counted nothing. The last move took the level at 0, moves left.
                Assert.Equal("6 6,5 5,4 4,4 4,3 3,2 2,1 1,", string.Join(",", bombs));
                // The level ended with 13 moves still left, so it was lost through a bomb, not by
                // running out of moves.
                Assert.Equal("13", Shown(screen, "turnText"));
                Assert.True(changed);
                Assert.Equal("(anim weiqu)", Shown(screen, "girlNormal"));
                // The game logs its failure with the level number.
                Assert.Contains("DCLevels.fail 1,7", game.Log);
            }
        }

        [Fact]
        public void TheActivityLevels_StepByStepIsClearedByItsOneSwap_SnowRisesEveryFiveMovesAndBreaksBesideLines_RocketWavesCountTheirPieces_EarthRisesARowEachTimeItsClockRunsOutUntilTheTop()
        {
            using (HostRun host = MapTests.Player(Won(1)))
            using (var game = new LiveHost(host))
            {
                // This activity level is opened from the screen that ButtonBack leads to on the
                // map, not from the map itself.
                game.Send(Map + "click ButtonBack;wait 4;click event01;wait 2;click ButtonStart;wait 10");
                string screen = game.Screen();
                Assert.Equal("Clear all candies", Shown(screen, "scoreText22"));
                var board = new Board(screen);
                // The step-by-step board starts with only six gems.
                Assert.Equal(6, board.Colour.Count);
                game.Send(board.Swap() + ";wait 8");
                // After one swap and eight seconds, only Black cells are left.
                Assert.DoesNotContain(new Board(game.Screen()).Colour, c => c.Value != "Black");
                Assert.Contains("Game Win", game.Log);
                // Winning the activity saves its tutorial key as 1.
                Assert.Equal(1, (int)host.Saved()["tutorijalActivity1"]);
            }

            using (HostRun host = MapTests.Player(Won(1)))
            using (var game = new LiveHost(host))
            {
                game.Send(Map + "click everyday2;wait 2;click ButtonStart;wait 10");
                string screen = game.Screen();
                Assert.Equal("Keep the snow away from the top!", Shown(screen, "scoreText22"));
                Assert.Equal("5", Shown(screen, "turnText"));
                // Five moves, which is one full cycle of the counter.
                for (int i = 0; i < 5; i++)
                {
                    game.Send(new Board(screen).Swap() + ";wait 6");
                    screen = game.Screen();
                }
                var board = new Board(screen);
                // The counter has started again at 5, after the snow rose.
                Assert.Equal("5", Shown(screen, "turnText"));
                // The bottom row is full after the rise, with at least one stone in it.
                Assert.Equal(8, Enumerable.Range(0, 8).Count(x => board.Colour.ContainsKey((x, 0))));
                Assert.Contains(Enumerable.Range(0, 8), x => board.Type.GetValueOrDefault((x, 0)) == "Stone");
                // 64 pictures on 64 cells means a full 8 by 8 board with no cell showing two gems.
                Assert.Equal(64, board.Pieces);
                Assert.Equal(64, board.Colour.Count);

                // A line cleared next to the snow breaks the stones it touches.
                int stones = Enumerable.Range(0, 8).Count(x => board.Type.GetValueOrDefault((x, 0)) == "Stone");
                // The swap prefers lines in row 1 directly above a stone, so the cleared line
                // touches the snow.
                game.Send(board.Swap((cell, colour) => cell.y == 1 && board.Type.GetValueOrDefault((cell.x, 0)) == "Stone") + ";wait 6");
                board = new Board(game.Screen());
                // At least one stone broke.
                Assert.InRange(Enumerable.Range(0, 8).Count(x => board.Type.GetValueOrDefault((x, 0)) == "Stone"), 0, stones - 1);
            }

            using (HostRun host = MapTests.Player(Won(1)))
            using (var game = new LiveHost(host))
            {
                game.Send(Map + "click everyday1;wait 2;click ButtonStart;wait 10");
                string screen = game.Screen();
                Assert.Equal("Destroy the rockets before they escape!", Shown(screen, "scoreText22"));
                Assert.Equal("Next wave", Shown(screen, "LabelText"));
                Assert.Equal("10", Shown(screen, "turnText"));
                game.Send(new Board(screen).Swap() + ";wait 6");
                screen = game.Screen();
                Assert.Equal("9", Shown(screen, "turnText"));
                // After the first move, the rocket wave label shows a count from 3 to 64.
                Assert.InRange(int.Parse(Shown(screen, "Label_emoshu")), 3, 64);
            }

            using (HostRun host = MapTests.Player(Won(1)))
            using (var game = new LiveHost(host))
            {
                game.Send(Map + "click ButtonBack;wait 4;click event02;wait 2;click ButtonStart;wait 10");
                string screen = game.Screen();
                var board = new Board(screen);
                // The board starts as one full bottom row and nothing else.
                Assert.Equal(8, board.Colour.Count(c => c.Key.y == 0));
                Assert.Equal(8, board.Colour.Count);
                Assert.Equal("00:10", Shown(screen, "timeText"));

                // The clock runs from the first touch; at 0 the board rises a row and a new one comes in below.
                game.Send(board.Tap((0, 0)) + ";wait 11");
                var risen = new Board(game.Screen());
                // A new row of 8 came in, so there are 16 gems.
                Assert.Equal(16, risen.Colour.Count);
                // The old bottom row moved up one cell, each gem keeping its colour.
                Assert.All(Enumerable.Range(0, 8), x => Assert.Equal(board.Colour[(x, 0)], risen.Colour[(x, 1)]));
                game.Send(risen.Swap() + ";wait 2");
                screen = game.Screen();
                // A swap clears at least three, so at most 13 of the 16 remain.
                Assert.InRange(new Board(screen).Colour.Count, 0, 13);
                // The host's `board` input prints the score, which is now at least 1.
                Assert.Matches("score [1-9]", game.Send("board"));
                Assert.Null(Shown(screen, "dlgLose/Panel/Button-again"));

                // Once the rows reach the top, the next rise loses the level.
                screen = game.Send("wait 80;screen");
                Assert.Equal("(anim weiqu)", Shown(screen, "girlNormal"));
                Assert.NotNull(Shown(screen, "dlgLose/Panel/Button-again"));
            }
        }

        [Fact]
        public void ItemsComeFromTheStock_ShuffleKillOneSetSuperSwitchSwapSoFar_NoneLeftOffersTheShop_RefusedOnActivitiesAndPastTheLimit()
        {
            // Each ButtonItemN label is checked against the PropToolsN count given here minus its
            // uses; PropTools2 is 5 and reads 4 after one use, and then 2 after two more.
            using (HostRun host = MapTests.Player(("tutorijalNivo1", 1), ("PropTools1", 1), ("PropTools2", 5), ("PropTools3", 2), ("PropTools4", 2), ("PropTools5", 2), ("PropTools9", 1000)))
            using (var game = new LiveHost(host))
            {
                game.Send(Map + "click nivo01;wait 2;click ButtonStart;wait 10;click ButtonItem03;wait 3");
                string screen = game.Screen();
                Assert.Equal("1", Shown(screen, "ButtonItem03/text"));
                // Item 3 put exactly one SpecialSuper on the board.
                Assert.Single(new Board(screen).Type, t => t.Value == "SpecialSuper");

                var board = new Board(screen);
                // The lowest, then leftmost, cell with no type icon, which gives a plain gem for
                // item 4.
                var plain = board.Colour.Keys.OrderBy(c => c.y).ThenBy(c => c.x).First(c => !board.Type.ContainsKey(c));
                // Item 4 and a tap turn that plain gem into a striped one.
                game.Send("click ButtonItem04;wait 1;" + board.Tap(plain) + ";wait 2");
                screen = game.Screen();
                Assert.Equal("1", Shown(screen, "ButtonItem04/text"));
                Assert.Matches("^Special(Horizontal|Vertical)$", new Board(screen).Type[plain]);

                var before = new Board(screen);
                game.Send("click ButtonItem01;wait 6");
                screen = game.Screen();
                var shuffled = new Board(screen);
                Assert.Equal("0", Shown(screen, "ButtonItem01/text"));
                Assert.Equal(64, shuffled.Colour.Count);
                // A shuffle must change more than 2 of the bottom row's 8 colours; the screen is
                // attached to the message for when it fails.
                Assert.True(Enumerable.Range(0, 8).Count(x => before.Colour[(x, 0)] != shuffled.Colour[(x, 0)]) > 2, screen);
                // Using items cost no move.
                Assert.Equal("20", Shown(screen, "turnText"));

                // Item 2 removes one gem from the top row (y 7); the gem below it keeps its
                // colour, because the refill comes from above.
                string below = shuffled.Colour[(3, 6)];
                game.Send("click ButtonItem02;wait 1;" + shuffled.Tap((3, 7)) + ";wait 4");
                screen = game.Screen();
                Assert.Equal("4", Shown(screen, "ButtonItem02/text"));
                Assert.Equal(below, new Board(screen).Colour[(3, 6)]);

                board = new Board(screen);
                // The first plain cell away from the corner (x + y above 6) whose colour differs
                // from the corner's, so the swap is visible.
                var far = board.Colour.Keys.OrderBy(c => c.y).ThenBy(c => c.x).First(c => !board.Type.ContainsKey(c) && c.x + c.y > 6 && board.Colour[c] != board.Colour[(0, 0)]);
                string farColour = board.Colour[far], cornerColour = board.Colour[(0, 0)];
                // Item 5 swaps two cells that are not neighbours: the corner and the far cell.
                game.Send("click ButtonItem05;wait 1;" + board.Tap((0, 0)) + ";" + board.Tap(far) + ";wait 4");
                screen = game.Screen();
                Assert.Equal("1", Shown(screen, "ButtonItem05/text"));
                Assert.Equal("20", Shown(screen, "turnText"));
                board = new Board(screen);
                // Either cell showing the other's colour passes, because a swapped gem can be
                // cleared at once if it made a line.
                Assert.True(board.Colour[(0, 0)] == farColour || board.Colour[far] == cornerColour, screen);

                // Item 1 was used up by the shuffle, so using it now offers to get more.
                game.Send("click ButtonItem01;wait 1");
                Assert.Equal("You have none of this item. Get some?", Shown(game.Screen(), "dlgBox/Panel/Label"));
                // Item 2 is used two more times, its third and fourth use this level, counting the
                // first at (3, 7); the next try is refused.
                game.Send("click dlgBox/Panel/ButtonCancel;wait 1;click ButtonItem02;wait 1;" + board.Tap((5, 7)) + ";wait 4;click ButtonItem02;wait 1;" + board.Tap((6, 7)) + ";wait 4;click ButtonItem02;wait 1");
                screen = game.Screen();
                Assert.Equal("This item can be used 3 times per level.", Shown(screen, "dlgBox/Panel/Label"));
                Assert.Equal("2", Shown(screen, "ButtonItem02/text"));
            }

            // A player from a GameServerRun host, made new with the same steps as
            // HostRun.NewPlayer, has no items, and OK on the offer opens the shop.
            using (GameServerRun server = new GameServerRun())
            using (HostRun host = server.Host())
            {
                string shop = HostRun.LastScreen(host.Run("wait 2;click ButtonTouch;wait 1;click dlgChoose/panel/jinniu;click dlgChoose/panel/ButtonRandom;click dlgChoose/panel/ButtonOK;wait 12;" +
                    "click dlgAward/Panel/Button-close;click nivo01;wait 2;click ButtonStart;wait 12;click yindaomubiao;wait 2;click yindaobushu;wait 3;click ButtonItem02;wait 1;click dlgBox/Panel/ButtonOk;wait 3;screen"));
                Assert.Contains("dlgShop/", shop);
            }

            // Items are refused on an activity level and the stock is left at 2.
            using (HostRun host = MapTests.Player(Won(1, ("PropTools1", 2))))
            {
                string activity = HostRun.LastScreen(host.Run(Map + "click everyday1;wait 2;click ButtonStart;wait 10;click ButtonItem01;wait 1;screen"));
                Assert.Equal("Not available here.", Shown(activity, "dlgBox/Panel/Label"));
                Assert.Equal("2", Shown(activity, "ButtonItem01/text"));
            }
        }

        [Fact]
        public void BoostersBoughtBeforeTheLevelFlyIn_ExtraMovesABombAndAStripedCandy()
        {
            using (HostRun host = MapTests.Player(("tutorijalNivo1", 1), ("PropTools9", 1000)))
            {
                // s[0] is taken one second after start, before the boosters arrive, and s[1] nine
                // seconds later, after them.
                string[] s = Screens(host.Run(Map + "click nivo01;wait 2;click item01;click item02;click item03;click ButtonStart;wait 1;screen;wait 9;screen"));
                Assert.Equal("20", Shown(s[0], "turnText"));
                // The extra moves booster raised the move counter from 20 to 23.
                Assert.Equal("23", Shown(s[1], "turnText"));
                var board = new Board(s[1]);
                Assert.Single(board.Type, t => t.Value == "Bomb");
                Assert.Single(board.Type, t => t.Value == "SpecialHorizontal" || t.Value == "SpecialVertical");
                // Each of the three boosters took its price from PropTools9.
                Assert.Equal(1000 - 48 - 64 - 80, (int)host.Saved()["PropTools9"]);
            }
        }

        [Fact]
        public void TheSignSkill_ClearedGemsOfTheSignFillTheBar_AFullBarOrItem19FiresIt_OtherwiseItIsOffered()
        {
            // Starting with an empty bar, the skill button offers to charge it for gems, and the
            // offer is turned down.
            using (HostRun host = MapTests.Player(("tutorijalNivo1", 1), ("Levelstar10", 1)))
            using (var game = new LiveHost(host))
            {
                game.Send(Map + "click nivo01;wait 2;click ButtonStart;wait 10");
                string screen = game.Screen();
                Assert.Equal("Energy 0/10", Shown(screen, "xingzuocount"));
                game.Send("click ButtonProperSkill;wait 1");
                Assert.Equal("Charge the skill now for 10 gems?", Shown(game.Screen(), "dlgBox/Panel/Label"));
                game.Send("click dlgBox/Panel/ButtonCancel;wait 1");
                for (int i = 0; i < 2; i++)
                {
                    // Two swaps that prefer Taurus gems, the player's sign, which fill the bar.
                    game.Send(new Board(screen).Swap((cell, colour) => colour == "Taurus") + ";wait 5");
                    screen = game.Screen();
                }
                // The bar holds from 1 to 10 of 10 after clearing Taurus gems.
                Assert.Matches(@"^Energy ([1-9]|10)/10$", Shown(screen, "xingzuocount"));
            }

            // Energy saved at 10 gives a full bar, so one press fires the skill and empties it.
            using (HostRun host = MapTests.Player(("tutorijalNivo1", 1), ("Levelstar10", 1), ("Energy", 10)))
            {
                string[] s = Screens(host.Run(Map + "click nivo01;wait 2;click ButtonStart;wait 10;screen;click ButtonProperSkill;wait 1;screen;wait 8;screen"));
                Assert.Equal("Energy 10/10", Shown(s[0], "xingzuocount"));
                Assert.Equal("Taurus skill!", Shown(s[1], "skillLabel"));
                Assert.Equal("Energy 0/10", Shown(s[1], "xingzuocount"));
                var before = new Board(s[0]);
                var after = new Board(s[2]);
                // The skill changed the colours of row 4 between the screen before it and the one
                // after.
                Assert.NotEqual(Enumerable.Range(0, 8).Select(x => before.Colour[(x, 4)]), Enumerable.Range(0, 8).Select(x => after.Colour[(x, 4)]));
            }

            // With an empty bar, item PropTools19 fires the skill at once and is used up.
            using (HostRun host = MapTests.Player(("tutorijalNivo1", 1), ("PropTools19", 1)))
            {
                string[] s = Screens(host.Run(Map + "click nivo01;wait 2;click ButtonStart;wait 10;click ButtonProperSkill;wait 8;screen"));
                Assert.Equal("Taurus skill!", Shown(s[0], "skillLabel"));
                Assert.Equal(0, (int)host.Saved()["PropTools19"]);
            }
        }

        [Fact]
        public void PauseStopsPlay_ResumeRestartAndQuitToTheMap()
        {
            using (HostRun host = MapTests.Player(("tutorijalNivo1", 1)))
            using (var game = new LiveHost(host))
            {
                // ButtonBack during play opens the pause dialog.
                game.Send(Map + "click nivo01;wait 2;click ButtonStart;wait 10;click ButtonBack;wait 1");
                string screen = game.Screen();
                Assert.NotNull(Shown(screen, "dlgStop/Panel/ButtonQuit"));
                var board = new Board(screen);
                // A swap while paused must leave the moves and colours as they were.
                game.Send(board.Swap() + ";wait 3");
                screen = game.Screen();
                Assert.Equal("20", Shown(screen, "turnText"));
                Assert.Equal(board.Colour, new Board(screen).Colour);

                // ButtonStop closes the pause dialog, and the next swap counts.
                game.Send("click dlgStop/Panel/ButtonStop;wait 1");
                screen = game.Screen();
                Assert.Null(Shown(screen, "dlgStop/Panel/ButtonQuit"));
                game.Send(new Board(screen).Swap() + ";wait 4");
                screen = game.Screen();
                Assert.Equal("19", Shown(screen, "turnText"));

                // The press that comes with a tap on a button stands for the player's hand (the host's click has none).
                game.Send("click ButtonBack;wait 1;click dlgStop/Panel/ButtonRestart;wait 2");
                screen = game.Screen();
                Assert.True(Shown(screen, "dlgEnter/panel/all/GameObject/ButtonStart") != null, screen);
                // Tapping far off the board before the click gives the host a press, as the
                // comment above says.
                game.Send("drag 900 900 900 900;click ButtonStart;wait 5");
                screen = game.Screen();
                Assert.Equal("20", Shown(screen, "turnText"));
                // The restarted level shows a full board, 20 moves and no lose dialog.
                Assert.Equal(64, new Board(screen).Colour.Count);
                Assert.Null(Shown(screen, "dlgLose/Panel/Button-again"));

                // One move, then pause and quit, which returns to the map with no board and logs a
                // failure for level 1.
                game.Send(new Board(screen).Swap() + ";wait 4;click ButtonBack;wait 1;click dlgStop/Panel/ButtonQuit;wait 8");
                screen = game.Screen();
                Assert.NotNull(Shown(screen, "nivo01"));
                Assert.Empty(new Board(screen).Colour);
                Assert.Contains("DCLevels.fail 1,1 1", game.Log);
            }
        }

        [Fact]
        public void TutorialsShowOnTheirLevelsUntilTheLevelIsWon()
        {
            using (HostRun host = MapTests.Player(Won(1)))
            {
                // s[0] shows level 2's tutorial, s[1] is taken after it is tapped, and s[2] after
                // the finish text has gone.
                string[] s = Screens(host.Run(Map + "click nivo02;wait 2;click ButtonStart;wait 10;screen;click yindao4xiaolist;wait 2;screen;wait 6;screen"));
                Assert.Equal("A striped candy clears a whole row or column.", Shown(s[0], "yindao4xiaolist/tutText/TeachText"));
                Assert.Null(Shown(s[1], "yindao4xiaolist"));
                Assert.Equal("Well done! Match 4 in a line to make a striped candy.", Shown(s[1], "yindaofinish/finishtext"));
                Assert.Null(Shown(s[2], "yindaofinish/finishtext"));
            }

            // A player with no saved pairs, so level 1's tutorial shows.
            using (HostRun host = MapTests.Player())
            {
                // The LiveHost is disposed, which quits its process, before host.Run starts
                // another host on the same Prefs and the save file is read.
                using (var game = new LiveHost(host))
                {
                    game.Send(Map + "click nivo01;wait 2;click ButtonStart;wait 10");
                    Assert.Equal("This is your goal. Reach it to pass the level.", Shown(game.Screen(), "yindaomubiao/tutText/TeachText"));
                    game.Send("click yindaomubiao;wait 2;click yindaobushu;wait 2");
                    game.PlayToTheWin();
                }
                Assert.Equal(1, (int)host.Saved()["tutorijalNivo1"]);
                // The tutorial key is now 1, so the same level opens with no tutorial and 20
                // moves.
                string again = HostRun.LastScreen(host.Run(Map + "click nivo01;wait 2;click ButtonStart;wait 10;screen"));
                Assert.Null(Shown(again, "yindaomubiao"));
                Assert.Equal("20", Shown(again, "turnText"));
            }
        }
    }

    /// <summary>The host kept running between inputs, so a test can read the board before its next move.</summary>
    sealed class LiveHost : IDisposable
    {
        /// <summary>
        /// One host process kept running for the whole LiveHost.
        /// </summary>
        readonly Process process;
        /// <summary>
        /// Collects stderr lines; it is locked because ErrorDataReceived runs on a thread of its
        /// own.
        /// </summary>
        readonly StringBuilder log = new StringBuilder();
        /// <summary>
        /// Counts the marks sent, so each mark text is unique for this process.
        /// </summary>
        int marks;

        /// <summary>
        /// Starts the host the way HostRun.Run does, reading host.Prefs and host.Env only at this
        /// point.
        /// </summary>
        public LiveHost(HostRun host)
        {
            var psi = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll"))
            {
                RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
            };
            psi.Environment["GAME_PREFS_DIR"] = host.Prefs;
            psi.Environment["GAME_SERVER_PORT"] = "1";
            foreach (var kv in host.Env) psi.Environment[kv.Key] = kv.Value;
            process = Process.Start(psi);
            // Stderr is read as it comes, so the child cannot block on a full pipe while the test
            // waits on stdout.
            process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (log) log.AppendLine(e.Data); };
            process.BeginErrorReadLine();
        }

        /// <summary>What the game logged so far.</summary>
        public string Log { get { lock (log) return log.ToString(); } }

        /// <summary>Sends the inputs (';' between them) one by one, each answered before the next; returns what they printed.</summary>
        public string Send(string script)
        {
            var output = new StringBuilder();
            // Each input is followed by a mark line; the host echoes it as "> markN" and answers
            // "unknown input: markN", so reading up to that answer collects everything the input
            // printed; Send("wait 2;screen") writes "wait 2", "mark1", then "screen", "mark2".
            foreach (string line in script.Split(';'))
            {
                string mark = "mark" + ++marks;
                process.StandardInput.Write(line + "\n" + mark + "\n");
                process.StandardInput.Flush();
                while (true)
                {
                    Task<string> read = process.StandardOutput.ReadLineAsync();
                    // Each line read may take up to 120 seconds; a timeout reports what was read
                    // so far.
                    if (!read.Wait(120000)) throw new TimeoutException(output.ToString());
                    // A null line means the host closed its output, and the stderr log is added to
                    // the message.
                    if (read.Result == null) throw new InvalidOperationException("the host ended: " + output + Log);
                    if (read.Result == "unknown input: " + mark) break;
                    // The echo of the mark is dropped; all other lines, including the input's own
                    // echo, are kept.
                    if (read.Result != "> " + mark) output.AppendLine(read.Result);
                }
            }
            return output.ToString();
        }

        public string Screen() { return Send("screen"); }

        /// <summary>Swaps on the started level until it is won; returns the screen with the win dialog.</summary>
        public string PlayToTheWin()
        {
            // Up to 20 swaps, stopping once the log reports the win.
            string screen = Screen();
            for (int i = 0; i < 20 && !Log.Contains("Game Win"); i++)
            {
                Send(new Board(screen).Swap() + ";wait 4");
                screen = Screen();
            }
            // The moves left play out as bonus, then the dialog opens.
            for (int i = 0; i < 12 && !screen.Contains("dlgWin/Panel"); i++)
                screen = Send("wait 5;screen");
            return screen;
        }

        /// <summary>
        /// Asks the host to quit, waits up to 30 seconds, then kills it.
        /// </summary>
        public void Dispose()
        {
            // If the host has already ended, writing or closing its input can throw; those
            // exceptions are ignored so the process is still disposed.
            try
            {
                process.StandardInput.Write("quit\n");
                process.StandardInput.Close();
                if (!process.WaitForExit(30000)) process.Kill();
            }
            catch (InvalidOperationException) { }
            catch (IOException) { }
            process.Dispose();
        }
    }

    /// <summary>The gems that a screen shows, by cell (x right, y up from the bottom row), and the inputs that play them.</summary>
    sealed class Board
    {
        /// <summary>
        /// Colour by cell; cells with no gem picture are absent.
        /// </summary>
        public readonly Dictionary<(int x, int y), string> Colour = new Dictionary<(int, int), string>();
        /// <summary>
        /// Only cells that show a TypeIcon have an entry.
        /// </summary>
        public readonly Dictionary<(int x, int y), string> Type = new Dictionary<(int, int), string>();
        /// <summary>
        /// Row numbers that hold at least one jelly picture.
        /// </summary>
        public readonly HashSet<int> JellyRows = new HashSet<int>();
        /// <summary>How many gem pictures the screen shows (two on one cell count twice).</summary>
        public readonly int Pieces;
        /// <summary>
        /// Screen coordinates of cell (0, 0), used when the screen shows no back tiles.
        /// </summary>
        readonly float x0 = 35, y0 = 35;

        /// <summary>
        /// Captures a signed decimal x and y, written as "(x, y)".
        /// </summary>
        const string Point = @"\((-?[\d.]+), (-?[\d.]+)\)";

        public Board(string screen)
        {
            // The smallest x and y of the back tiles give the centre of the bottom-left cell.
            var back = Regex.Matches(screen, "Grid/back/ColorIcon " + Point).Select(m => (x: float.Parse(m.Groups[1].Value), y: float.Parse(m.Groups[2].Value))).ToList();
            if (back.Count > 0) { x0 = back.Min(p => p.x); y0 = back.Min(p => p.y); }
            // Each gem picture adds to Pieces; for two on one cell, Colour keeps the last one
            // listed.
            foreach (Match m in Regex.Matches(screen, @"Grid/Loptica\(Clone\)/ColorIcon " + Point + ": (\\S+)"))
            {
                Colour[Cell(m)] = m.Groups[3].Value;
                Pieces++;
            }
            foreach (Match m in Regex.Matches(screen, @"Grid/Loptica\(Clone\)/TypeIcon " + Point + ": (\\S+)")) Type[Cell(m)] = m.Groups[3].Value;
            foreach (Match m in Regex.Matches(screen, "Grid/Jelly/ColorIcon " + Point)) JellyRows.Add(Cell(m).y);
        }

        (int x, int y) Cell(Match m)
        {
            // Rounds the offset from the origin to the nearest 70-unit step; with x0 = 35, a
            // picture at x 245 lies in column (245 - 35) / 70 = 3.
            return ((int)Math.Round((float.Parse(m.Groups[1].Value) - x0) / 70), (int)Math.Round((float.Parse(m.Groups[2].Value) - y0) / 70));
        }

        /// <summary>
        /// The reverse of Cell: with the origin at 35, 35, cell (3, 0) gives "245 35".
        /// </summary>
        string At((int x, int y) c) { return (x0 + 70 * c.x) + " " + (y0 + 70 * c.y); }

        /// <summary>
        /// A drag that starts and ends on one cell, which acts as a tap.
        /// </summary>
        public string Tap((int x, int y) c) { return "drag " + At(c) + " " + At(c); }

        /// <summary>
        /// The drag of a swap that makes a line of three or more: the one whose lines hold the most
        /// wanted pieces, then the longest. Stones, ice and other fixed pieces are not swapped.
        /// </summary>
        public string Swap(Func<(int x, int y), string, bool> wanted = null)
        {
            // Cells that can be swapped: Black and White cells, and types starting with Stone,
            // Dead, Frozen, Contagious, DropDown or Rocket, are left out.
            var free = Colour.Where(c => c.Value != "Black" && c.Value != "White" && !Regex.IsMatch(Type.GetValueOrDefault(c.Key, ""), "^(Stone|Dead|Frozen|Contagious|DropDown|Rocket)"))
                .ToDictionary(c => c.Key, c => c.Value);
            // Each pair of free neighbours once, as a cell with the one to its right or the one
            // above it.
            var best = free.Keys.SelectMany(a => new[] { (a.x + 1, a.y), (a.x, a.y + 1) }.Where(free.ContainsKey).Select(b => (a, b)))
                .Select(s =>
                {
                    // A copy of the free cells with the two gems exchanged.
                    var after = new Dictionary<(int x, int y), string>(free) { [s.a] = free[s.b], [s.b] = free[s.a] };
                    // Every cell in a line of three or more through either swapped cell, each
                    // counted once.
                    var cells = Line(after, s.a).Concat(Line(after, s.b)).Distinct().ToList();
                    // `want` counts the cells in those lines that `wanted` accepts, using their
                    // colour after the swap; it is 0 for every pair when no filter is given.
                    return (s.a, s.b, cells, want: wanted == null ? 0 : cells.Count(c => wanted(c, after[c])));
                })
                .Where(s => s.cells.Count >= 3).OrderByDescending(s => s.want).ThenByDescending(s => s.cells.Count).ThenBy(s => s.a.y).ThenBy(s => s.a.x).First();
            return "drag " + At(best.a) + " " + At(best.b);
        }

        /// <summary>
        /// Yields the cells of the row run and the column run through c, each only when it is three
        /// or more long; a cell in both runs is yielded twice.
        /// </summary>
        static IEnumerable<(int x, int y)> Line(Dictionary<(int x, int y), string> gems, (int x, int y) c)
        {
            foreach (var (dx, dy) in new[] { (1, 0), (0, 1) })
            {
                var run = new List<(int x, int y)> { c };
                // Only cells in `gems` count, so a fixed piece or an empty cell ends a run.
                for (int k = 1; gems.TryGetValue((c.x + dx * k, c.y + dy * k), out string g) && g == gems[c]; k++) run.Add((c.x + dx * k, c.y + dy * k));
                for (int k = 1; gems.TryGetValue((c.x - dx * k, c.y - dy * k), out string g) && g == gems[c]; k++) run.Add((c.x - dx * k, c.y - dy * k));
                if (run.Count >= 3) foreach (var r in run) yield return r;
            }
        }
    }
}
