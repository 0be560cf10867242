using Xunit;
using static Tests.PlayerRun;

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
                string output = player.Run(ToMap + @"press StageScene.ShowBlackhole
wait 2
press StartPopupBlackhole.StartGame
wait 3
show moveCountText
" + Drags("6 11 16 21 20 15 10 5 0 1 2", "3 4 9 14 19", "24 23 22 17 18 13", "12 7 8") + @"wait 6
show Blackhole
" + Drags("10 15", "10 15", "10 15", "10 15", "10 15") + @"wait 3
show uiPanel");
                Assert.Matches("moveCountText.*\"5\"", Between(output, "> show moveCountText", "> drag"));
                string next = Between(output, "> show Blackhole", "> drag");
                // The last three digits carry the country of the machine's culture.
                Assert.Matches("score 50\\d{3} reported", Between(output, "> wait 6", "> show Blackhole"));
                Assert.Contains("blackScoreTxt \"50\"", next);
                Assert.Contains("moveCountText \"5\"", next);
                Assert.Matches("board/Cell 10/pointFlag #", next);
                Assert.DoesNotContain("[SuccessPopupBlackhole]", next);
                string fail = After(output, "> show uiPanel");
                Assert.Contains("[SuccessPopupBlackhole]", fail);
                Assert.Contains("txtScore \"50\"", fail);
            }
        }

        // Out of moves on the first board, score 0 goes to the leaderboard; the fail popup's and the
        // next start popup's rank rows read it as score 0.
        [Fact]
        public void ScoreZeroIsReadInTheRankRows()
        {
            using (var player = new PlayerRun())
            {
                string output = player.Run(ToMap + @"press StageScene.ShowBlackhole
wait 2
press StartPopupBlackhole.StartGame
wait 3
" + Drags("6 11", "6 11", "6 11", "6 11", "6 11") + @"wait 3
show gridRank
press SuccessPopupBlackhole.ExitToMap
wait 3
press StageScene.ShowBlackhole
wait 2
show gridRank");
                Assert.DoesNotContain("exception", output);
                string[] rows = output.Split("> show gridRank");
                Assert.Contains("Success Blackhole(Clone)/gridRank/Blackhole Rank User(Clone)/txtScore \"0\"", rows[1]);
                Assert.Contains("Start Blackhole(Clone)/gridRank/Blackhole Rank User(Clone)/txtScore \"0\"", rows[2]);
            }
        }
    }
}
