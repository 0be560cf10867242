/*
 * Checks spending and buying hints. Two tests script a separate player to stage 1 and read the
 * printed object tree between command markers. The purchase test runs in the test process, where
 * the store's paid answer can be switched on, and reads the hint count from the map's txtHintCount
 * text before and after each buy.
 */
using System.Text.RegularExpressions;
using UnityEngine.Purchasing;
using Xunit;
using static Tests.PlayerRun;

namespace Tests
{
    public class HintTests
    {
        /// <summary>
        /// Five presses, then a second for the trails to show.
        /// </summary>
        private const string FiveHints = @"press GameController.UseHint
press GameController.UseHint
press GameController.UseHint
press GameController.UseHint
press GameController.UseHint
wait 1
";

        [Fact]
        public void AHintIsSpentAndItsTrailGoesWhenItsLineIsSolved()
        {
            using (var player = new PlayerRun())
            {
                // Stage 1 has five lines: five hints put a trail on each of them.
                string output = player.Run(ToStageOne + FiveHints + @"show Game
" + Drags("0 1 2 3 4") + @"wait 1
show Game");
                string hinted = Between(output, "> show Game", "> drag");
                // Five hints spent leave the counter at 5, the count the prefs file also holds at
                // the end.
                Assert.Contains("hintCountText \"5\"", hinted);
                Assert.Equal(5, Regex.Matches(hinted, "Stars Trail\\(Clone\\)").Count);
                string solved = After(output, "> show Game");
                Assert.Equal(4, Regex.Matches(solved, "Stars Trail\\(Clone\\)").Count);
                Assert.Contains("\"hint\": 5", System.IO.File.ReadAllText(System.IO.Path.Combine(player.PrefsDir, "PlayerPrefs.json")));
            }
        }

        [Fact]
        public void WithNoHintLeftTheFreeMarkShowsAndUseHintOpensTheShop()
        {
            using (var player = new PlayerRun())
            {
                string output = player.Run(ToStageOne + FiveHints + @"press GameController.RestartGame
wait 1
press CommonPopup.OnClickMain
wait 2
key escape
wait 1
show uiPanel
key escape
wait 1
" + FiveHints + @"show Game
press GameController.UseHint
wait 1.5
show uiPanel");
                // The confirmed restart popup is gone, so the back key asks to go back to the map.
                Assert.Contains("txtTitle \"Go back to the map?\"", Between(output, "> show uiPanel", "> key"));
                // After the restart, five more presses leave none: the game view shows the free
                // mark instead of a counter, and no shop has opened yet.
                string empty = Between(output, "> show Game", "> press");
                Assert.Contains("Game/hintFreeText", empty);
                Assert.DoesNotContain("hintCountText", empty);
                Assert.DoesNotContain("[HintShopPopup]", empty);
                string shop = After(output, "> show uiPanel");
                // A UseHint press with no hint left opens the shop, showing the five-hint price.
                Assert.Contains("[HintShopPopup]", shop);
                Assert.Contains("txtPrice5 \"$0.99\"", shop);
            }
        }
    }

    [Collection("InProcess")]
    public class HintPurchaseTests
    {
        [Fact]
        public void AnUnpaidPurchaseAddsNothingAndAPaidOneAddsItsHints()
        {
            // The shared player may still be on the intro scene if no earlier test logged in.
            if (InProcess.Run("wait 2\nshow").Contains("scene Intro"))
            {
                InProcess.Run("press IntroScene.LoginServer\nwait 3");
            }
            // Counted first, as earlier tests on the shared player may have changed it.
            int hints = HintCount();
            // With the default unpaid answer, a buy adds nothing, closes the shop and leaves the
            // no-ads button in place.
            string unpaid = InProcess.Run("press StageScene.ShowHintPopup\nwait 1.5\npress HintShopPopup.BuyHint5\nwait 1\nshow uiPanel\npress StageScene.BuyNoAds\nwait 1\nshow btnNoAds");
            Assert.Equal(hints, HintCount());
            Assert.DoesNotContain("[HintShopPopup]", unpaid);
            Assert.Contains("Stage/btnNoAds", unpaid);
            try
            {
                // Reset in finally so later tests on this player get unpaid answers.
                StandardPurchasingModule.AnswerPaidForTests = true;
                InProcess.Run("press StageScene.ShowHintPopup\nwait 1.5\npress HintShopPopup.BuyHint5\nwait 1");
                Assert.Equal(hints + 5, HintCount());
                InProcess.Run("press StageScene.ShowHintPopup\nwait 1.5\npress HintShopPopup.BuyHint70\nwait 1");
                // BuyHint70 lifts the count to 80 above the start, 75 more than after the first
                // buy.
                Assert.Equal(hints + 80, HintCount());
                Assert.Contains("error: no active object btnNoAds", InProcess.Run("press StageScene.BuyNoAds\nwait 1\nshow btnNoAds"));
                Assert.True(Static.Instance.isNoAds);
            }
            finally
            {
                StandardPurchasingModule.AnswerPaidForTests = false;
            }
        }

        private static int HintCount()
        {
            // Matches text such as X 12 followed by two spaces and a plus, and takes the number.
            Match count = Regex.Match(InProcess.Run("show txtHintCount"), "txtHintCount.*\"X (\\d+)  \\+\"");
            Assert.True(count.Success);
            return int.Parse(count.Groups[1].Value);
        }
    }
}
