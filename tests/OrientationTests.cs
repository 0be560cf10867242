/*
 * Checks the layout after the phone turns, and when the between-stages interstitial shows, by
 * scripting a separate player. In the script, orient changes the screen orientation and show
 * prints an object's path, position, scale and text; the asserts match those lines between command
 * markers.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;
using static Tests.PlayerRun;

namespace Tests
{
    public class OrientationTests
    {
        [Fact]
        public void TurningThePhoneInTheGameRelaysTheBoardAndCounters()
        {
            using (var player = new PlayerRun())
            {
                string output = player.Run(ToStageOne + @"orient landscapeleft
wait 2
show board
show moveText
show flowText
orient portrait
wait 2
show board
show moveText
show flowText");
                string landscape = Between(output, "> orient landscapeleft", "> orient portrait");
                // In landscape the board grows to 1.6 and the counters stack on the right, 100
                // apart; portrait puts them side by side on one row.
                Assert.Contains("Game/board at (0, 50) scale 1.6", landscape);
                Assert.Contains("Game/moveText at (80, -140)", landscape);
                Assert.Contains("Game/flowText at (80, -240)", landscape);
                string portrait = After(output, "> orient portrait");
                Assert.Contains("Game/board at (0, 0) scale 1", portrait);
                Assert.Contains("Game/moveText at (0, -40)", portrait);
                Assert.Contains("Game/flowText at (-140, -40)", portrait);
            }
        }

        [Fact]
        public void TurningThePhoneMovesTheMenuOverTheBannerOnTheMapAndInTheBlackhole()
        {
            using (var player = new PlayerRun())
            {
                string output = player.Run(ToMap + "show btnMenu\nshow panelSide\norient landscaperight\nwait 2\nshow btnMenu\nshow panelSide\n"
                    + "press StageScene.ShowBlackhole\nwait 2\npress StartPopupBlackhole.StartGame\nwait 3\nshow btnMenu");
                string portrait = Between(output, "> show btnMenu", "> orient");
                Assert.Contains("Stage/btnMenu at (50, 190)", portrait);
                Assert.Contains("Stage/panelSide at (0, 75)", portrait);
                string landscape = After(output, "> orient landscaperight");
                // 84.26 is exactly half of 168.52.
                Assert.Contains("Stage/btnMenu at (50, 168.52)", landscape);
                Assert.Contains("Stage/panelSide at (0, 84.26)", landscape);
                // The blackhole scene, entered while still in landscape, puts its menu as high as
                // the map's.
                Assert.Contains("Blackhole/btnMenu at (50, 168.52)", After(output, "> show btnMenu"));
            }
        }

        [Fact]
        public void StageInterstitialWaitsForTheLaunchAndBetweenLimits()
        {
            // Cell-index paths that clear stages 1, 2 and 3 in turn, as the final Stage 4
            // confirms.
            string clear1 = Drags("0 1 2 3 4", "5 6 7 8 9", "10 15 20 21", "11 12 13 14", "16 17 18 19 24 23 22");
            string clear2 = Drags("20 15 10 5 0 1 2 3 4", "9 8 13 14 19 18 17", "12 7 6 11 16 21", "22 23 24");
            string clear3 = Drags("22 17 12 11 16 21 20 15 10 5", "0 1 6 7 2 3 4", "9 14 19 24 23", "18 13 8");
            const string next = "wait 5\npress SuccessPopup.PlayNextStage\nwait 3\n";
            using (var player = new PlayerRun())
            {
                // The 180-second wait sits between the first and second stage changes, so only the
                // first change comes early after the launch.
                string output = player.Run(ToStageOne + clear1 + next + "wait 180\n" + clear2 + next + clear3 + next + "show stageText");
                Assert.Contains("Game/stageText at (0, 0) scale 1 \"Stage 4\"", output);
                MatchCollection shown = Regex.Matches(output, "interstitial interstitial-between-stages shown");
                Assert.Single(shown);
                int nexts = 0, at = -1;
                // Counts the PlayNextStage presses before the ad line; two means it came at the
                // second change, not the first or the third.
                while ((at = output.IndexOf("> press SuccessPopup.PlayNextStage", at + 1, StringComparison.Ordinal)) >= 0 && at < shown[0].Index)
                {
                    nexts++;
                }
                Assert.Equal(2, nexts);
            }
        }
    }
}
