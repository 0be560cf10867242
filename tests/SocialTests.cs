/*
 * Logs in through Facebook instead of as a guest and checks the social screens: the mailbox gift,
 * asking friends, friends' rank scores under a comma locale, and app invites. Each test slices the
 * player's output between command echoes so an assertion reads one shown screen. One test runs the
 * player twice on one PlayerRun, so the second run starts from what the first left in the shared
 * prefs folder.
 */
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
                // The count starts at X 10 and must reach X 13 once the gift's 3 hints are
                // accepted, while the other friend's mail stays in the box.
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
                // This second Run keeps the same prefs folder and server URL; after entries 1 and
                // 2 were unchecked and the request sent, Amy Friend must be gone from the list and
                // Ben Friend still offered.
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

        // The server sends scores with a dot; a phone set to German shows them all the same.
        [Fact]
        public void FriendsRankRowsReadTheServersScoresUnderACommaLocale()
        {
            using (var player = new PlayerRun { Locale = "de_DE.UTF-8" })
            {
                // These are the same five drags as the solved stage in PlayTests, so both the
                // start popup and the success popup show the friends' rank list.
                string output = player.Run(Login + @"drag ""Stage Button(Clone)#0""
wait 2
show uiPanel
press StartPopup.StartGame
wait 3
" + Drags("0 1 2 3 4", "5 6 7 8 9", "10 15 20 21", "11 12 13 14", "16 17 18 19 24 23 22") + @"wait 6
show uiPanel");
                Assert.Contains("Start(Clone)/Panel - Rank(Clone)/scrollRect/Content/Rank User(Clone)/txtScore \"8,50\"", output);
                Assert.Contains("Success(Clone)/Panel - Rank(Clone)/scrollRect/Content/Rank User(Clone)/txtScore \"8,50\"", output);
            }
        }

        // Every invitable friend is listed, with a photo or not; one invited leaves the list.
        [Fact]
        public void TheInviteTabListsInvitableFriendsAndDropsOneInvited()
        {
            using (var player = new PlayerRun())
            {
                string output = player.Run(Login + @"press StageScene.ShowInvite
wait 2
show contents
press SocialFriend#0.SetChecked true
press SocialPopup.OnClickSend
wait 1
show contents");
                string listed = Between(output, "> show contents", "> press");
                Assert.Contains("\"Dan Friend\"", listed);
                Assert.Contains("\"Fay Friend\"", listed);
                // The trailing newline makes the recipient id match in full, not as the prefix of
                // a longer id.
                Assert.Contains("app request \"Come to play Stars Link with me!\" to fb2001\n", output);
                string later = After(output, "> show contents");
                Assert.DoesNotContain("Dan Friend", later);
                Assert.Contains("\"Eve Friend\"", later);
            }
        }
    }
}
