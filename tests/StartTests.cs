/*
 * Walks a guest from the intro to the map and checks that only the unlocked first stage opens its
 * start popup.
 */
using Xunit;
using static Tests.PlayerRun;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void GuestReachesTheMapAndOpensStageOne()
        {
            using (var player = new PlayerRun())
            {
                string output = player.Run(@"wait 2
show Intro
press IntroScene.LoginServer
wait 3
show Stage
drag ""Stage Button(Clone)#1""
show uiPanel
drag ""Stage Button(Clone)#0""
wait 1
show uiPanel");
                string intro = Between(output, "> show Intro", "> press");
                Assert.Contains("Intro/playButton", intro);
                Assert.Contains("Intro/loginButton", intro);
                string map = Between(output, "> show Stage", "> drag");
                Assert.Contains("txtHintCount \"X 10  +\"", map);
                // Stage button #1 is locked for a new guest, so the screen shown after dragging it
                // must lack the start popup; After then takes the last uiPanel screen, the one
                // after button #0.
                string locked = Between(output, "> show uiPanel", "> drag \"Stage Button(Clone)#0\"");
                Assert.DoesNotContain("[StartPopup]", locked);
                string popup = After(output, "> show uiPanel");
                Assert.Contains("[StartPopup]", popup);
                Assert.Contains("\"Stage 1\"", popup);
                Assert.Contains("\"5x5\"", popup);
            }
        }
    }
}
