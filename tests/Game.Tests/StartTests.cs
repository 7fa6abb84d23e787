/*
 * Scripted command strings run through HostRun drive the game start, and the tests check the last
 * screen dump and the saved data. The same host is reused across runs, so a later run starts from
 * what an earlier one saved.
 */
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        /// <summary>
        /// The trailing semicolon lets each test append further commands into one script.
        /// </summary>
        const string NewPlayer = "wait 2;click ButtonTouch;wait 1;click dlgChoose/panel/jinniu;";

        [Fact]
        public void NewPlayerPicksASignAndANameAndReachesTheMap_ASecondStartGoesStraightOn()
        {
            using (var host = new HostRun())
            {
                string first = HostRun.LastScreen(host.Run(NewPlayer + "type Input Lily Ann;click dlgChoose/panel/ButtonOK;wait 12;screen"));
                Assert.Contains("nivo01 (0, 0): b2", first);
                Assert.Equal("Lily Ann", (string)host.Saved()["name"]);
                Assert.Contains("Top/Tili/ButtonTili/Labeltili (0, 0): 5", first);

                // Skips the dialog clicks, because this run should start from the name saved
                // above.
                string second = HostRun.LastScreen(host.Run("wait 2;click ButtonTouch;wait 12;screen"));
                Assert.Contains("nivo01 (0, 0): b2", second);
                Assert.DoesNotContain("dlgChoose", second);
            }
        }

        [Theory]
        [InlineData("")]
        [InlineData("admin123")]
        public void AnEmptyOrRefusedNameIsTurnedBack(string name)
        {
            using (var host = new HostRun())
            {
                // With the empty case the script reads "type Input ;", so nothing is typed.
                string screen = HostRun.LastScreen(host.Run(NewPlayer + "type Input " + name + ";click dlgChoose/panel/ButtonOK;wait 2;screen"));
                Assert.Contains("dlgBox/Panel/Label (0, 0): Please enter a valid name.", screen);
                Assert.Contains("dlgChoose/panel/ButtonOK", screen);
                Assert.DoesNotContain("nivo01", screen);
            }
        }
    }
}
