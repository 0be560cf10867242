/*
 * Drives a fresh player process through stage 1 and reads back its printed screen. Each test
 * builds one command script from PlayerRun's route constants and Drags, runs it once, then slices
 * the output between command echoes such as "> show", so each assertion checks only what one show
 * printed. Disposing the PlayerRun deletes its prefs folder, so no test sees another test's saved
 * progress.
 */
using Xunit;
using static Tests.PlayerRun;

namespace Tests
{
    public class PlayTests
    {
        /// <summary>
        /// Four drags covering 18 of the 25 cells; adding Drags("16 17 18 19 24 23 22") covers the
        /// remaining seven, while a shorter last drag leaves some cells empty.
        /// </summary>
        private static readonly string FirstFourPairs = Drags("0 1 2 3 4", "5 6 7 8 9", "10 15 20 21", "11 12 13 14");

        [Fact]
        public void SolvedStageEndsInSuccessPopupWithStarsKept()
        {
            using (var player = new PlayerRun())
            {
                string output = player.Run(ToStageOne + FirstFourPairs + Drags("16 17 18 19 24 23 22") + @"wait 6
show uiPanel
press SuccessPopup.ExitToMap
wait 3
show ""StageButtonGroup 0""
press StageScene.ShowRoadMap
show roadmapScroll/Content");
                string popup = Between(output, "> show uiPanel", "> press");
                Assert.Contains("[SuccessPopup]", popup);
                Assert.Contains("txtSuccessStage \"Stage 1\"", popup);
                Assert.Contains("successStars 2", popup);
                // Between starts at the first stage label it is given and stops at the next one,
                // so each check below reads only one stage button's text.
                string map = Between(output, "> show \"StageButtonGroup 0\"", "> press StageScene.ShowRoadMap");
                Assert.Contains("stars 2", Between(map, "txtStage \"1\"", "txtStage \"2\""));
                Assert.DoesNotContain("lockObject", Between(map, "txtStage \"2\"", "txtStage \"3\""));
                Assert.Contains("lockObject", Between(map, "txtStage \"3\"", "txtStage \"4\""));
                // The roadmap opens at stage 2 of 90: 2/90 of the way up its 2900 of overhang.
                Assert.Contains("roadmapScroll/Content at (0, 2835.56)", After(output, "> show roadmapScroll"));
            }
        }

        // Another account logging in on the same phone starts from its own progress.
        [Fact]
        public void AnotherAccountAfterTheGuestStartsFromItsOwnProgress()
        {
            using (var player = new PlayerRun())
            {
                string output = player.Run(ToStageOne + FirstFourPairs + Drags("16 17 18 19 24 23 22") + @"wait 6
press SuccessPopup.ExitToMap
wait 3
press StageScene.FacebookLogin
wait 5
show ""StageButtonGroup 0""");
                Assert.Contains("Analytics: user 1", output);
                string map = After(output, "> show");
                // Stage 1 shows no stars and stage 2 is still locked, so the guest's win does not
                // carry over to the logged-in account.
                Assert.DoesNotContain("stars", Between(map, "txtStage \"1\"", "txtStage \"2\""));
                Assert.Contains("lockObject", Between(map, "txtStage \"2\"", "txtStage \"3\""));
            }
        }

        [Fact]
        public void CrossingCutsAndBackingOffRestoresSkippedCellsIgnored()
        {
            using (var player = new PlayerRun())
            {
                string output = player.Run(ToStageOne + Drags("0 1 2 3 4", "5 6 1 6") + "show Game\n" + Drags("5 6 1") + "show Game\n" + Drags("0 2", "14 15") + "show Game");
                string[] shown = output.Split("> show Game");
                string restored = shown[1];
                Assert.Contains("Cell 2/roadLeft #ED1C24", restored);
                Assert.Contains("flowCountText \"1\"", restored);
                // Dragging 5 6 1 again ends on cell 1 of the flow drawn along 0 to 4, cutting it
                // there: cell 1 takes the new flow's pivot colour, cell 2 loses its pivot and the
                // count drops to 0.
                string cut = shown[2];
                Assert.Contains("Cell 1/pivot #218CF2", cut);
                Assert.DoesNotContain("Cell 2/pivot #", cut);
                Assert.Contains("flowCountText \"0\"", cut);
                string skipped = shown[3];
                Assert.DoesNotContain("Cell 2/pivot #", skipped);
                Assert.DoesNotContain("Cell 15/pivot #", skipped);
            }
        }

        [Fact]
        public void AllLinkedWithEmptyCellsWarnsAndDoesNotClear()
        {
            using (var player = new PlayerRun())
            {
                string output = player.Run(ToStageOne + FirstFourPairs + Drags("16 17 22") + @"wait 6
show");
                string screen = After(output, "> show");
                Assert.Contains("flowCountText \"5\"", screen);
                // These drags leave cells 18, 19, 23 and 24 untouched; splitting on Warning(Clone)
                // gives one more piece than there are matches, hence the minus one.
                Assert.Equal(4, screen.Split("Warning(Clone)").Length - 1);
                Assert.DoesNotContain("[SuccessPopup]", screen);
            }
        }
    }
}
