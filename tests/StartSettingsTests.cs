using System;
using Xunit;

namespace Tests
{
    public class StartSettingsTests
    {
        private const string ToMap = "wait 2\npress IntroScene.LoginServer\nwait 3\n";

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
drag ""Stage Button(Clone)#0""
wait 1
press StartPopup.StartGame
wait 3
drag ""Cell 0"" ""Cell 1"" ""Cell 2"" ""Cell 3"" ""Cell 4""
wait 1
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
                Assert.DoesNotContain("error:", output.Substring(output.IndexOf("> press StageScene", StringComparison.Ordinal)));
                string[] shows = output.Split("> show uiPanel");
                Assert.DoesNotContain("[SettingsPopup]", shows[1]);
                Assert.DoesNotContain("[QuitGamePopup]", shows[1]);
                Assert.Contains("[QuitGamePopup]", shows[2]);
                Assert.DoesNotContain("[QuitGamePopup]", shows[3]);
            }
        }

        private static string After(string text, string start)
        {
            return text.Substring(text.LastIndexOf(start, StringComparison.Ordinal));
        }
    }
}
