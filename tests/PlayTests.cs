using System;
using Xunit;

namespace Tests
{
    public class PlayTests
    {
        private const string OpenStageOne = @"wait 2
press IntroScene.LoginServer
wait 3
drag ""Stage Button(Clone)#0""
wait 1
press StartPopup.StartGame
wait 3
";

        private const string FirstFourPairs = @"drag ""Cell 0"" ""Cell 1"" ""Cell 2"" ""Cell 3"" ""Cell 4""
drag ""Cell 5"" ""Cell 6"" ""Cell 7"" ""Cell 8"" ""Cell 9""
drag ""Cell 10"" ""Cell 15"" ""Cell 20"" ""Cell 21""
drag ""Cell 11"" ""Cell 12"" ""Cell 13"" ""Cell 14""
";

        [Fact]
        public void SolvedStageEndsInSuccessPopupWithStarsKept()
        {
            using (var player = new PlayerRun())
            {
                string output = player.Run(OpenStageOne + FirstFourPairs + @"drag ""Cell 16"" ""Cell 17"" ""Cell 18"" ""Cell 19"" ""Cell 24"" ""Cell 23"" ""Cell 22""
wait 6
show uiPanel
press SuccessPopup.ExitToMap
wait 3
show ""StageButtonGroup 0""");
                string popup = StartTests.Between(output, "> show uiPanel", "> press");
                Assert.Contains("[SuccessPopup]", popup);
                Assert.Contains("txtSuccessStage \"Stage 1\"", popup);
                Assert.Contains("successStars 2", popup);
                string map = output.Substring(output.LastIndexOf("> show", StringComparison.Ordinal));
                Assert.Contains("stars 2", StartTests.Between(map, "txtStage \"1\"", "txtStage \"2\""));
                Assert.DoesNotContain("lockObject", StartTests.Between(map, "txtStage \"2\"", "txtStage \"3\""));
                Assert.Contains("lockObject", StartTests.Between(map, "txtStage \"3\"", "txtStage \"4\""));
            }
        }

        [Fact]
        public void CrossingCutsAndBackingOffRestoresSkippedCellsIgnored()
        {
            using (var player = new PlayerRun())
            {
                string output = player.Run(OpenStageOne + @"drag ""Cell 0"" ""Cell 1"" ""Cell 2"" ""Cell 3"" ""Cell 4""
drag ""Cell 5"" ""Cell 6"" ""Cell 1"" ""Cell 6""
show Game
drag ""Cell 5"" ""Cell 6"" ""Cell 1""
show Game
drag ""Cell 0"" ""Cell 2""
drag ""Cell 14"" ""Cell 15""
show Game");
                string[] shown = output.Split("> show Game");
                string restored = shown[1];
                Assert.Contains("Cell 2/roadLeft #ED1C24", restored);
                Assert.Contains("flowCountText \"1\"", restored);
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
                string output = player.Run(OpenStageOne + FirstFourPairs + @"drag ""Cell 16"" ""Cell 17"" ""Cell 22""
wait 6
show");
                string screen = output.Substring(output.LastIndexOf("> show", StringComparison.Ordinal));
                Assert.Contains("flowCountText \"5\"", screen);
                Assert.Equal(4, screen.Split("Warning(Clone)").Length - 1);
                Assert.DoesNotContain("[SuccessPopup]", screen);
            }
        }
    }
}
