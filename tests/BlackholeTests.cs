using System;
using Xunit;

namespace Tests
{
    public class BlackholeTests
    {
        // The boards are picked at random; the engine's Random is seeded, so a fresh run always
        // gets stage 6 first and stage 4 next.
        [Fact]
        public void ClearedBoardScoresAndLoadsTheNextAndNoMovesLeftOpensTheFailPopup()
        {
            using (var player = new PlayerRun())
            {
                string output = player.Run(@"wait 2
press IntroScene.LoginServer
wait 3
press StageScene.ShowBlackhole
wait 2
press StartPopupBlackhole.StartGame
wait 3
show moveCountText
drag ""Cell 6"" ""Cell 11"" ""Cell 16"" ""Cell 21"" ""Cell 20"" ""Cell 15"" ""Cell 10"" ""Cell 5"" ""Cell 0"" ""Cell 1"" ""Cell 2""
drag ""Cell 3"" ""Cell 4"" ""Cell 9"" ""Cell 14"" ""Cell 19""
drag ""Cell 24"" ""Cell 23"" ""Cell 22"" ""Cell 17"" ""Cell 18"" ""Cell 13""
drag ""Cell 12"" ""Cell 7"" ""Cell 8""
wait 6
show Blackhole
drag ""Cell 10"" ""Cell 15""
drag ""Cell 10"" ""Cell 15""
drag ""Cell 10"" ""Cell 15""
drag ""Cell 10"" ""Cell 15""
drag ""Cell 10"" ""Cell 15""
wait 3
show uiPanel");
                Assert.Matches("moveCountText.*\"5\"", StartTests.Between(output, "> show moveCountText", "> drag"));
                string next = StartTests.Between(output, "> show Blackhole", "> drag");
                Assert.Contains("score 50000 reported", StartTests.Between(output, "> wait 6", "> show Blackhole"));
                Assert.Contains("blackScoreTxt \"50\"", next);
                Assert.Contains("moveCountText \"5\"", next);
                Assert.Matches("board/Cell 10/pointFlag #", next);
                Assert.DoesNotContain("[SuccessPopupBlackhole]", next);
                string fail = output.Substring(output.LastIndexOf("> show uiPanel", StringComparison.Ordinal));
                Assert.Contains("[SuccessPopupBlackhole]", fail);
                Assert.Contains("txtScore \"50\"", fail);
            }
        }
    }
}
