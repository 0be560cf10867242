using Xunit;
using static Tests.PlayerRun;

namespace Tests
{
    public class SocialTests
    {
        private const string Login = "wait 2\npress IntroScene.LoginWithFacebook\nwait 4\n";

        [Fact]
        public void FacebookLoginThenAcceptingTheGameGiftAddsItsHints()
        {
            using (var player = new PlayerRun())
            {
                string output = player.Run(Login + @"show txtHintCount
press StageScene.ShowMailBox
wait 2
show mailBoxContents
press MailElement#0.Accept
wait 2
show Stage");
                Assert.Contains("\"X 10  +\"", Between(output, "> show txtHintCount", "> press"));
                string mail = Between(output, "> show mailBoxContents", "> press");
                Assert.Contains("txtTitle \"Welcome gift\"", mail);
                Assert.Contains("\"Game Team sent you 3 hints!\"", mail);
                string map = After(output, "> show Stage");
                Assert.Contains("txtHintCount \"X 13  +\"", map);
                Assert.DoesNotContain("Game Team", map);
                Assert.Contains("\"Amy Friend sent you a hint!\"", map);
            }
        }

        [Fact]
        public void AFriendAskedTodayIsNotAskableAgain()
        {
            using (var player = new PlayerRun())
            {
                string asked = player.Run(Login + @"press StageScene.ShowGift
wait 2
press SocialPopup.SocialTabAll
wait 1
show contents
press SocialFriend#1.SetChecked false
press SocialFriend#2.SetChecked false
press SocialPopup.OnClickSend
wait 2");
                Assert.Contains("\"Amy Friend\"", Between(asked, "> show contents", "> press"));
                string later = player.Run(Login + @"press StageScene.ShowGift
wait 2
press SocialPopup.SocialTabAll
wait 1
show contents");
                string list = After(later, "> show contents");
                Assert.DoesNotContain("Amy Friend", list);
                Assert.Contains("\"Ben Friend\"", list);
            }
        }
    }
}
