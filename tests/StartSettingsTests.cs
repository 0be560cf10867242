/*
 * Checks settings chosen from the map menu and the back key. Each test starts as a guest via
 * ToMap, and the first test runs the player twice so that music and language are read back from
 * the prefs folder the first run saved.
 */
using Xunit;
using static Tests.PlayerRun;

namespace Tests
{
    public class StartSettingsTests
    {
        [Fact]
        public void SettingsPickedOnTheMapAreKeptAcrossARestart()
        {
            using (var player = new PlayerRun())
            {
                string first = player.Run(ToMap + @"press StageScene.ShowMenu
wait 1
press SettingsPopup.MusicToggle
press SettingsPopup.SetLanguage 2
show txtFacebookLogin");
                Assert.Contains("sound backgroundMusic stopped", first);
                Assert.Contains("\"ログイン\"", After(first, "> show txtFacebookLogin"));

                string second = player.Run(ToMap + @"drag ""Stage Button(Clone)#0""
wait 1
show uiPanel");
                // No backgroundMusic line at all in the second run means the music stayed off from
                // the start, and the popup's stage label is in the language picked before.
                Assert.DoesNotContain("sound backgroundMusic", second);
                Assert.Contains("\"ステージ 1\"", After(second, "> show uiPanel"));
            }
        }

        [Fact]
        public void SoundOffSilencesTheLinkSoundOfADrag()
        {
            using (var player = new PlayerRun())
            {
                string output = player.Run(ToMap + @"press StageScene.ShowMenu
wait 1
press SettingsPopup.SoundToggle
key escape
wait 1
" + MapToStageOne + Drags("0 1 2 3 4") + @"wait 1
show flowCountText");
                Assert.DoesNotContain("sound linkSounds", output);
                Assert.Contains("\"1\"", After(output, "> show flowCountText"));
            }
        }

        [Fact]
        public void WithTheServerOffTheMapLoadsAndTheBackKeyClosesPopupsOneByOne()
        {
            using (var player = new PlayerRun())
            {
                string output = player.Run(ToMap + @"press StageScene.ShowMenu
wait 1
key escape
wait 1
show uiPanel
key escape
wait 1
show uiPanel
key escape
wait 1
show uiPanel", serverOn: false);
                Assert.DoesNotContain("error:", After(output, "> press StageScene"));
                // Split puts the screen after the nth back key in shows[n]: the first closes the
                // settings menu, the second opens the quit popup and the third closes it again.
                string[] shows = output.Split("> show uiPanel");
                Assert.DoesNotContain("[SettingsPopup]", shows[1]);
                Assert.DoesNotContain("[QuitGamePopup]", shows[1]);
                Assert.Contains("[QuitGamePopup]", shows[2]);
                Assert.DoesNotContain("[QuitGamePopup]", shows[3]);
            }
        }
    }
}
