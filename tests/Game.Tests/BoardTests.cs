/*
 * Drives the game through a host session with semicolon-separated commands (wait, click, drag,
 * board, screen, sounds) and checks what comes back: the board printout parsed by Gems, labels
 * read with Shown, the log, and the player's saved values. Laid writes level 1's tables into the
 * run's own resources before the LiveHost is made, then plays into the level, so the session
 * starts on that layout. Gems turns one board printout into cells keyed by column and row, with
 * row 0 at the bottom, and builds the drag commands that play them. Its Swap finds a chain-making
 * swap for tests that play a board they did not lay out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;
using static Game.Tests.HostRun;

namespace Game.Tests
{
    /// <summary>
    /// Level play through the host: swaps, the win and the loss, and the board's rules (specials,
    /// combinations, shuffles) on boards that a test lays out in its own copy of the level tables.
    /// The player is a new Taurus; level 1's tutorial table gives its board (A sco, B vir, C Tau,
    /// D Can, E Cap).
    /// </summary>
    public class BoardTests
    {
        /// <summary>
        /// Commands run in order: wait advances time, click names an object, drag gives two pointer
        /// points. This one goes from the title through the map into level 1, with two further
        /// clicks after the level has started.
        /// </summary>
        const string Level1 = "wait 2;click ButtonTouch;wait 12;click nivo01;wait 2;click ButtonStart;wait 10;click yindaomubiao;wait 2;click yindaobushu;wait 2";

        /// <summary>
        /// Level 1 laid out by the test: the types (level table letters) and colours (A–E), the top
        /// row first; a row of Dead cells on top lets nothing new come in, so what follows a swap
        /// is fixed. The stars are out of reach, so the level does not end.
        /// </summary>
        static LiveHost Laid(HostRun host, string types, string colours, int moves = 20)
        {
            // Rows are space-separated with the top row first, so in the board printout the last
            // row given here is row 0; the width comes from the first row alone, so every row must
            // be as long.
            string[] t = types.Split(' '), c = colours.Split(' ');
            string res = host.OwnResources();
            // Each grid block in the table takes nine lines: eight rows get one blank line of
            // padding, three rows get six.
            var pad = Enumerable.Repeat("", 9 - t.Length);
            // Table as written: three star lines, width, height, a 5, the type rows and their
            // padding, a blank line, three score thresholds, the mode name, the move count, three
            // zeros, then one row of zeros per type row at two characters a cell ("RDRDR" gives
            // ten zeros), padded again, then closing lines.
            File.WriteAllLines(Path.Combine(res, "Tables", "TableLevel1.txt"), new[] { "7;3;60;0", "13;1;80;0", "16;1;100;0", t[0].Length.ToString(), t.Length.ToString(), "5" }
                .Concat(t).Concat(pad).Concat(new[] { "", "100000", "200000", "300000", "ScoreInTurns", moves.ToString(), "0", "0", "0" })
                .Concat(t.Select(r => new string('0', 2 * r.Length))).Concat(pad).Concat(new[] { "", "0", "0", "", "", "", "" }));
            // The colour rows follow two blank lines and the key line of five colour letters, in
            // the same top-first order as the type rows.
            File.WriteAllLines(Path.Combine(res, "Tables", "TutorijalTableLevel1.txt"), new[] { "", "", "A,B,C,D,E" }.Concat(c).Concat(new[] { "" }));
            // The files are written before the session is made, so the level it enters uses this
            // layout; the caller disposes the returned session.
            var game = new LiveHost(host);
            game.Send(Level1);
            return game;
        }

        [Fact]
        public void ASwapThatMakesAChainClearsIt_TheGemsAboveFall_NewOnesComeIn_AMoveIsSpent()
        {
            using (HostRun host = MapTests.Player())
            using (var game = new LiveHost(host))
            {
                game.Send(Level1);
                var before = new Gems(game.Send("board"));
                // The drag moves the vir gem at (2,0) up into row 1 beside the vir gems at (0,1)
                // and (1,1), lining up three, as asserted below.
                string screen = game.Send(before.Drag((2, 0), (2, 1)) + ";wait 3;screen");
                var after = new Gems(game.Send("board"));
                Assert.Equal(new[] { "vir", "vir", "vir" }, new[] { before.Colour((0, 1)), before.Colour((1, 1)), before.Colour((2, 0)) });
                for (int x = 0; x < 3; x++)
                    for (int y = 1; y < 7; y++) Assert.Equal(before.At[(x, y + 1)], after.At[(x, y)]);
                // The gem dragged down from (2,1) stays at (2,0).
                Assert.Equal(before.At[(2, 1)], after.At[(2, 0)]);
                // 64 cells means the 8 by 8 board is full again.
                Assert.Equal(64, after.At.Count);
                // One of the 20 moves is spent and the chain of three scores 60.
                Assert.Equal((19, 60), (after.Moves, after.Score));
                Assert.Equal("19", Shown(screen, "turnText"));
                Assert.Equal("Target: 1000 points", Shown(screen, "scoreText11"));
                Assert.Equal(64, Regex.Matches(screen, @"Grid/Loptica\(Clone\)/ColorIcon \(\d+, \d+\)").Count);
            }
        }

        [Fact]
        public void ASwapThatMakesNoChainGoesBack_NoMoveIsSpent()
        {
            using (HostRun host = MapTests.Player())
            using (var game = new LiveHost(host))
            {
                game.Send(Level1 + ";sounds");
                var before = new Gems(game.Send("board"));
                // Swapping columns 0 and 1 of row 0 lines up nothing.
                game.Send(before.Drag((0, 0), (1, 0)) + ";wait 2");
                Assert.Contains("soundReplaceWrong", game.Send("sounds"));
                var after = new Gems(game.Send("board"));
                // The board equals the one read before, so the gems went back.
                Assert.Equal(before.At, after.At);
                Assert.Equal((20, 0), (after.Moves, after.Score));
                // The swap from the first test still works afterwards and costs exactly one move,
                // 20 to 19.
                game.Send(after.Drag((2, 0), (2, 1)) + ";wait 3");
                Assert.Equal(19, new Gems(game.Send("board")).Moves);
            }
        }

        [Fact]
        public void AWinTurnsTheMovesLeftIntoSpecials_ItsDialogShowsScoreAndStars_StarsAndScoreAreSavedAndQueued_TheMapShowsThem()
        {
            using (HostRun host = MapTests.Player())
            using (var game = new LiveHost(host))
            {
                game.Send(Level1);
                Gems gems = null;
                // At most 20 swaps, the level's move count, each chosen by Gems.Swap and followed
                // by three seconds, until the log reports the win.
                for (int i = 0; i < 20 && !game.Log.Contains("Game Win"); i++)
                {
                    gems = new Gems(game.Send("board"));
                    game.Send(gems.Swap() + ";wait 3");
                }
                Assert.Contains("Game Win", game.Log);
                // gems is the last board read before the winning swap, so a fresh board is read
                // when that one is still short of 1000.
                Assert.True(gems.Score >= 1000 || new Gems(game.Send("board")).Score >= 1000);
                string screen = game.Send("wait 20;screen");
                // The win dialog's score label can show up late, so the screen is read again up to
                // 20 times, two seconds apart.
                for (int i = 0; i < 20 && Shown(screen, "dlgWin/Panel/ScorePass") == null; i++) screen = game.Send("wait 2;screen");
                int score = int.Parse(Shown(screen, "dlgWin/Panel/ScorePass"));
                Assert.Equal("0", Shown(screen, "turnText"));
                // Turning the leftover moves into specials must add more than 1000 points to the
                // score of the last board read before the win.
                Assert.True(score > gems.Score + 1000, screen);
                Assert.Equal(score, new Gems(game.Send("board")).Score);
                for (int i = 1; i <= 3; i++) Assert.Equal("xing", Shown(screen, "Stars/Star" + i + "/star" + i));
                for (int i = 1; i <= 3; i++) Assert.Equal("xing", Shown(screen, "Star0" + i));
                Assert.Equal("hud_jindu10", Shown(screen, "jindutiao"));
                // The saved values are read back as JSON after the win.
                JsonObject saved = host.Saved();
                Assert.Equal(3, (int)saved["Levelstar1"]);
                Assert.Equal(score, (int)saved["LevelScore1"]);
                Assert.Equal(score, (int)saved["HighScoreW1L1"]);
                Assert.Equal(1, (int)saved["LevelSync1"]);
                Assert.Equal(1, (int)saved["tutorijalNivo1"]);

                // The next button leads back to the map, where level 2 is unlocked and offered.
                string map = game.Send("click dlgWin/Panel/Normal/Button-next;wait 10;screen");
                for (int i = 1; i <= 3; i++) Assert.Equal("xing", Shown(map, "nivo01/Show0" + i));
                Assert.Null(Shown(map, "nivo02/onLock"));
                Assert.Equal("2", Shown(map, "dlgEnterMenu/panel/all/spriteinfo/Level"));
            }
        }

        [Fact]
        public void ALossOffersToContinue_ClosedTheLoseDialogShows_ALifeIsSpent_PlayAgainRebuildsTheBoard_BackToTheMap()
        {
            // Level 1 already holds three stars, so level 2 can be chosen on the map; this test
            // plays level 2.
            using (HostRun host = MapTests.Player(("Levelstar1", 3), ("tutorijalNivo2", 1)))
            using (var game = new LiveHost(host))
            {
                string map = game.Send("wait 2;click ButtonTouch;wait 12;screen");
                // Labeltili shows the lives on the map: 5 here and 3 after the two losses at the
                // end.
                Assert.Equal("5", Shown(map, "Labeltili"));
                string screen = game.Send("click nivo02;wait 2;click ButtonStart;wait 10;screen");
                // Level 2 runs on a clock of 01:30.
                Assert.Equal("01:30", Shown(screen, "timeText"));
                var first = new Gems(game.Send("board"));
                // The drag ends where it starts, and the wait of 100 lets the clock reach 00:00,
                // as asserted next.
                screen = game.Send("drag 900 900 900 900;wait 100;screen");
                Assert.Equal("Continue with 15 more seconds", Shown(screen, "dlgContinue/Lablecontinu"));
                Assert.Equal("00:00", Shown(screen, "timeText"));
                // The lose dialog stays away while the continue offer is open.
                Assert.Null(Shown(screen, "dlgLose/Panel/Button-again"));
                screen = game.Send("click dlgContinue/Buttonclose;wait 3;screen");
                Assert.Null(Shown(screen, "dlgContinue/Lablecontinu"));
                Assert.NotNull(Shown(screen, "dlgLose/Panel/Button-again"));
                // Closing the offer spends a life: 5 becomes 4.
                Assert.Equal("4", Shown(screen, "LifeManager/lifes"));
                Assert.Contains("DCLevels.fail 1,2 0", game.Log);

                // Play again passes through the level's entry dialog, spends another life (4 to 3)
                // and builds a new board with no score.
                screen = game.Send("click dlgLose/Panel/Button-again;wait 2;click dlgEnter/panel/all/GameObject/ButtonStart;wait 4;screen");
                Assert.Null(Shown(screen, "dlgLose/Panel/Button-again"));
                Assert.Equal("01:30", Shown(screen, "timeText"));
                Assert.Equal("3", Shown(screen, "LifeManager/lifes"));
                var again = new Gems(game.Send("board"));
                Assert.Equal(0, again.Score);
                Assert.Equal(64, again.At.Count);
                Assert.NotEqual(first.At, again.At);

                // A second run-out with both dialogs closed returns to the map, where the lives
                // read 3.
                screen = game.Send("drag 900 900 900 900;wait 100;click dlgContinue/Buttonclose;wait 3;click dlgLose/Panel/Button-close;wait 10;screen");
                Assert.NotNull(Shown(screen, "nivo02"));
                Assert.Equal("3", Shown(screen, "Labeltili"));
            }
        }

        [Fact]
        public void MovesRunOutShortOfTheGoal_TheContinueItemBuysFiveMore_WithoutItTheLoseDialogShows()
        {
            // One move on the same layout as the third one in the next test: the drag at
            // (2,3)-(3,3) makes its T, whose score is far below the thresholds, so the single move
            // ends in the continue offer.
            const string types = "DDDDDD RDDDRR RDRDRR RDRDRR RRRRRR RRRRRR RRRRRR RRRRRR", colours = "EEEEEE CDDDCD DDADEC ECAEDE CECBDC DCBECD EABAED CDACDE";
            // The player holds one PropTools18 item, which the continue dialog counts and its
            // continue button spends.
            using (HostRun host = MapTests.Player(("PropTools18", 1)))
            using (var game = Laid(host, types, colours, 1))
            {
                string screen = game.Send(new Gems(game.Send("board")).Drag((2, 3), (3, 3)) + ";wait 5;screen");
                Assert.Equal("Continue with 5 more moves", Shown(screen, "dlgContinue/Lablecontinu"));
                Assert.Equal("1", Shown(screen, "dlgContinue/item/itemcount"));
                screen = game.Send("click dlgContinue/Buttoncontinue;wait 1;screen");
                Assert.Null(Shown(screen, "dlgContinue/Lablecontinu"));
                // Five moves are added to the none that were left.
                Assert.Equal("5", Shown(screen, "turnText"));
                Assert.Equal(0, (int)host.Saved()["PropTools18"]);
            }
            // Without the item, closing the offer brings up the lose dialog.
            using (HostRun host = MapTests.Player())
            using (var game = Laid(host, types, colours, 1))
            {
                string screen = game.Send(new Gems(game.Send("board")).Drag((2, 3), (3, 3)) + ";wait 5;click dlgContinue/Buttonclose;wait 3;screen");
                Assert.Null(Shown(screen, "dlgContinue/Lablecontinu"));
                Assert.NotNull(Shown(screen, "dlgLose/Panel/Button-again"));
            }
        }

        [Fact]
        public void FiveInARowMakesTheSuperGem_FourAStripedGem_AnLOrTABomb_OnceEvenWhenTheFallMakesIt()
        {
            using (HostRun host = MapTests.Player())
            using (var game = Laid(host, "DDDDDDDD RRRDRRRR RRRDRRRR RRRDRRRR RRRDRRRR RRRDRRRR RRRDRRRR RRRDRRRR",
                "EEEEEEEE CEDDDACE EDCDECEA CAEDAEDC DACDCDBE ECADDACB CADDECBD DAEDCEBA"))
            {
                var gems = new Gems(game.Send("board"));
                // The first drag puts A at (1,2), making five A in column 1 from row 0 to row 4;
                // the second puts B at (6,2), making four B in column 6 from row 0 to row 3.
                // Column 3 is Dead, so the two sides do not meet.
                game.Send(gems.Drag((1, 2), (2, 2)) + ";wait 4;" + gems.Drag((6, 2), (7, 2)) + ";wait 4");
                gems = new Gems(game.Send("board"));
                // Each special ends at row 0 of its column and the gems from above the cleared run
                // fall onto it in order: in column 6 the D, E and C gems of rows 4 to 6 read Can,
                // Cap and Tau.
                Assert.Equal(new[] { "WhiS", "CanR", "CapR" }, Enumerable.Range(0, 3).Select(y => gems.Token((1, y))));
                Assert.Equal(new[] { "virH", "CanR", "CapR", "TauR" }, Enumerable.Range(0, 4).Select(y => gems.Token((6, y))));
                // Exactly two cells are neither plain nor Dead, so no other special was made.
                Assert.Equal(2, gems.At.Values.Count(t => t[3] != 'R' && t[3] != 'D'));
            }

            using (HostRun host = MapTests.Player())
            using (var game = Laid(host, "DDDDDD RRRRRR RRRRRR RRRRRR RRRRRR RRRRRR RRRRRR RRRRRR",
                "EEEEEE CDECDE DECDEC ECDECD CDACDE DEADEC AABACD BCDEBC"))
            {
                // The swap puts A at (2,1), finishing row 1 from column 0 to 2 and column 2 from
                // row 1 to 3: an L meeting at (2,1), where the bomb is made.
                game.Send(new Gems(game.Send("board")).Drag((3, 1), (2, 1)) + ";wait 4");
                var gems = new Gems(game.Send("board"));
                Assert.Equal("scoB", gems.Token((2, 1)));
                // Only the bomb is special, so the L was counted once.
                Assert.Single(gems.At.Values, t => t[3] != 'R' && t[3] != 'D');
            }

            // The swap clears a column of three; the gems above fall into a T of five, which
            // PronadjiLance finds once for each of its cells.
            using (HostRun host = MapTests.Player())
            using (var game = Laid(host, "DDDDDD RDDDRR RDRDRR RDRDRR RRRRRR RRRRRR RRRRRR RRRRRR",
                "EEEEEE CDDDCD DDADEC ECAEDE CECBDC DCBECD EABAED CDACDE"))
            {
                var gems = new Gems(game.Send("board"));
                game.Send(gems.Drag((2, 3), (3, 3)) + ";wait 1");
                gems = new Gems(game.Send("board"));
                Assert.Equal("scoB", gems.Token((2, 1)));
                Assert.Equal(520, gems.Score);
                // Three seconds on, the bomb has dropped from row 1 to row 0 and the score is
                // still 520, so the T gave one bomb and one score.
                gems = new Gems(game.Send("wait 3;board"));
                Assert.Equal("scoB", gems.Token((2, 0)));
                Assert.Equal(520, gems.Score);
            }
        }

        [Fact]
        public void FiredSpecialsClearTheirLineAreaOrColour_TwoSwappedTogetherCombine()
        {
            // A bomb in a chain blasts twice; the super gem swapped with a gem clears that colour.
            using (HostRun host = MapTests.Player())
            using (var game = Laid(host, "DDDDDDDD RRRRRRRR RRRRRRRR RRRRRRRR RRRRRRRR RRRRRRRR RSRRRBRR RRRRRRRR",
                "EEEEEEEE CDEACDEA ABCDEBCE DEABCDEB BCDEBCDE EABCEBAA CBDEDAAB ABCDBEBD"))
            {
                var gems = new Gems(game.Send("sounds;board"));
                int count = gems.At.Count;
                // The swap puts A at (7,1), lining up columns 5 to 7 of row 1 in A, with the bomb
                // at (5,1) among them.
                game.Send(gems.Drag((7, 2), (7, 1)) + ";wait 6");
                Assert.Equal(2, Regex.Matches(game.Send("sounds"), "soundDestroyBomb").Count);
                gems = new Gems(game.Send("board"));
                Assert.DoesNotContain(gems.At.Values, t => t.EndsWith("B"));
                Assert.True(count - gems.At.Count >= 9 + 3, count + " " + gems.At.Count);
            }
            using (HostRun host = MapTests.Player())
            using (var game = Laid(host, "DDDDDDDD RRRRRRRR RRRRRRRR RRRRRRRR RRRRRRRR RRRRRRRR RSRRRRRR RRRRRRRR",
                "EEEEEEEE CDEACDEA ABCDEBCE DEABCDEB BCDEBCDE EABCEBAC CBDEDABB ABCDBEBD"))
            {
                var gems = new Gems(game.Send("sounds;board"));
                Assert.Equal(11, gems.At.Values.Count(t => t.StartsWith("Can")));
                // The super gem at (1,1) is swapped with the D (Can) gem at (2,1).
                game.Send(gems.Drag((1, 1), (2, 1)) + ";wait 6");
                Assert.Contains("soundDestroySuper", game.Send("sounds"));
                gems = new Gems(game.Send("board"));
                Assert.DoesNotContain(gems.At.Values, t => t.StartsWith("Can") || t.EndsWith("S"));
                // 56 non-Dead cells less the 11 Can gems and the super gem leave 44.
                Assert.Equal(56 - 12, gems.At.Count(c => c.Value != "BlaD"));
            }

            // Two striped gems clear a row and a column; two super gems clear the board.
            using (HostRun host = MapTests.Player())
            using (var game = Laid(host, "DDDDDDDD RRRRRRRR RRRRRRRR RRRRSSRR RRRRRRRR RRRRRRRR RHVRRRRR RRRRRRRR",
                "EEEEEEEE CDEACDEA ABCDEABC DEAACDEA BCDEBCDE EABCEABC CDEADEAB ABCDABCD"))
            {
                var gems = new Gems(game.Send("sounds;board"));
                // The two striped gems at (1,1) and (2,1) are swapped with each other.
                game.Send(gems.Drag((1, 1), (2, 1)) + ";wait 5");
                Assert.Contains("soundStripedAndStriped", game.Send("sounds"));
                gems = new Gems(game.Send("board"));
                // Row 1's eight cells and a column's seven cells below the Dead row share one
                // cell: 8 + 7 - 1 = 14 gone.
                Assert.Equal(56 - 14, gems.At.Count(c => c.Value != "BlaD"));
                // The super gems laid at (4,4) and (5,4) have dropped to row 3 after row 1 was
                // cleared.
                Assert.Equal(new[] { (4, 3), (5, 3) }, gems.At.Where(c => c.Value == "BlaS").Select(c => c.Key).OrderBy(c => c.Item1));
                game.Send(gems.Drag((4, 3), (5, 3)) + ";wait 8");
                Assert.Contains("soundSuperAndSuper", game.Send("sounds"));
                Assert.Empty(new Gems(game.Send("board")).At.Where(c => c.Value != "BlaD"));
            }
        }

        [Fact]
        public void IdleTheHintShowsTwoGemsThatMakeAChain_WithNoMoveTheBoardShuffles_TooManyShufflesLoseTheLevel()
        {
            using (HostRun host = MapTests.Player())
            using (var game = new LiveHost(host))
            {
                // Four idle seconds in the level let the hint show.
                game.Send(Level1 + ";wait 4");
                var gems = new Gems(game.Send("board"));
                var hinted = gems.At.Keys.Where(gems.Hinted).ToList();
                Assert.Equal(2, hinted.Count);
                // The hinted cells are neighbours: their column and row distances add up to 1.
                Assert.Equal(1, Math.Abs(hinted[0].x - hinted[1].x) + Math.Abs(hinted[0].y - hinted[1].y));
                game.Send(gems.Drag(hinted[0], hinted[1]) + ";wait 3");
                // Playing the hint spends a move, so it made a chain.
                Assert.Equal(19, new Gems(game.Send("board")).Moves);
            }

            // Every gem stands alone between Dead cells.
            using (HostRun host = MapTests.Player())
            using (var game = Laid(host, "RDRDR DRDRD RDRDR DRDRD RDRDR", "ACBCA CBCAC BCACB CACBC ABCBA"))
            {
                var first = new Gems(game.Send("board"));
                string screen = game.Send("screen");
                Assert.Equal("No more moves! Shuffling...", Shown(screen, "dlgBox/Panel/Label"));
                var shuffled = new Gems(game.Send("wait 4;board"));
                // Sorted, the tokens match: the shuffle moves the same gems into other cells.
                Assert.Equal(first.At.Values.OrderBy(t => t), shuffled.At.Values.OrderBy(t => t));
                Assert.NotEqual(first.At, shuffled.At);
                Assert.Null(Shown(screen, "dlgLose/Panel/Button-again"));
                screen = game.Send("wait 40;screen");
                Assert.NotNull(Shown(screen, "dlgLose/Panel/Button-again"));
                // This loss comes with no continue offer, unlike running out of moves or time.
                Assert.Null(Shown(screen, "dlgContinue/Lablecontinu"));
            }

            // Colour A's three gems are in the top, middle and bottom rows: a shuffle, not a loss.
            using (HostRun host = MapTests.Player())
            using (var game = Laid(host, "RDR DRD RDR", "ACB CAC CCA"))
            {
                string screen = game.Send("screen");
                Assert.Equal("No more moves! Shuffling...", Shown(screen, "dlgBox/Panel/Label"));
                Assert.Null(Shown(screen, "dlgLose/Panel/Button-again"));
            }
        }
    }

    /// <summary>
    /// What the host's `board` input printed: each cell's token (colour, type letter, "*" when
    /// hinted), the moves and score, and the drags that play it.
    /// </summary>
    sealed class Gems
    {
        /// <summary>
        /// Keyed by column and row as printed, row 0 at the bottom; Dead cells are kept (as BlaD)
        /// and empty cells, printed as ...., are left out.
        /// </summary>
        public readonly Dictionary<(int x, int y), string> At = new Dictionary<(int x, int y), string>();
        public readonly int Moves, Score;
        /// <summary>
        /// Pointer position of cell (0,0), read from the line that closes the printout.
        /// </summary>
        readonly float x0, y0;

        public Gems(string output)
        {
            // Only what follows the last "> board" echo is read, so earlier commands in the same
            // Send are skipped; without that echo LastIndexOf gives -1 and Substring throws.
            string[] lines = output.Substring(output.LastIndexOf("> board", StringComparison.Ordinal)).Split('\n');
            // Skip(1) drops the echo line itself.
            foreach (string line in lines.Skip(1))
            {
                string[] p = line.Split(' ');
                // The moves line closes the grid: field 1 is the moves, 5 the score, 7 and 8 the
                // origin; lines after it are not read.
                if (p[0] == "moves")
                {
                    Moves = int.Parse(p[1]);
                    Score = int.Parse(p[5]);
                    x0 = float.Parse(p[7]);
                    y0 = float.Parse(p[8]);
                    break;
                }
                // Field 0 is the row number and each later field a cell, so field x holds column x
                // - 1.
                for (int x = 1; x < p.Length; x++) if (p[x] != "....") At[(x - 1, int.Parse(p[0]))] = p[x];
            }
        }

        /// <summary>
        /// The hint mark is trimmed off; a cell missing from At reads as ...., and Colour then
        /// gives ....
        /// </summary>
        public string Token((int x, int y) c) { return At.TryGetValue(c, out string t) ? t.TrimEnd('*') : "...."; }
        public string Colour((int x, int y) c) { return Token(c).Substring(0, 3); }
        /// <summary>
        /// The cell must be in At or the lookup throws; the hint test calls it only over At.Keys.
        /// </summary>
        public bool Hinted((int x, int y) c) { return At[c].EndsWith("*"); }

        public string Drag((int x, int y) a, (int x, int y) b)
        {
            // Cells are 70 pointer units apart: with origin (100, 200), Drag((2,0), (2,1)) gives
            // "drag 240 200 240 270".
            return "drag " + (x0 + 70 * a.x) + " " + (y0 + 70 * a.y) + " " + (x0 + 70 * b.x) + " " + (y0 + 70 * b.y);
        }

        /// <summary>The drag of the first swap of two plain gems that lines up three or more.</summary>
        public string Swap()
        {
            // Only plain gems take part, keyed to their colour; Dead cells and specials are left
            // out, so they also break a run.
            var plain = At.Where(c => c.Value.Substring(3, 1) == "R").ToDictionary(c => c.Key, c => c.Value.Substring(0, 3));
            // Cells are tried by row, then column, each against its right and upper neighbour, so
            // each adjacent pair is tried once.
            foreach (var a in plain.Keys.OrderBy(c => c.y).ThenBy(c => c.x))
                foreach (var b in new[] { (a.x + 1, a.y), (a.x, a.y + 1) })
                {
                    if (!plain.ContainsKey(b)) continue;
                    // A copy of the plain gems with a and b exchanged.
                    var after = new Dictionary<(int x, int y), string>(plain) { [a] = plain[b], [b] = plain[a] };
                    // A run through either moved cell is enough; with none on the board
                    // InvalidOperationException is thrown.
                    if (Run(after, a) || Run(after, b)) return Drag(a, b);
                }
            throw new InvalidOperationException("no swap");
        }

        /// <summary>
        /// Counts same-colour cells through c along the row, then the column, stepping both ways
        /// until a colour differs or a cell is missing; three or more is a run. Example: A A c A
        /// with c an A counts 4 in the row.
        /// </summary>
        static bool Run(Dictionary<(int x, int y), string> gems, (int x, int y) c)
        {
            foreach (var (dx, dy) in new[] { (1, 0), (0, 1) })
            {
                int n = 1;
                for (int k = 1; gems.TryGetValue((c.x + dx * k, c.y + dy * k), out string g) && g == gems[c]; k++) n++;
                for (int k = 1; gems.TryGetValue((c.x - dx * k, c.y - dy * k), out string g) && g == gems[c]; k++) n++;
                if (n >= 3) return true;
            }
            return false;
        }
    }
}
