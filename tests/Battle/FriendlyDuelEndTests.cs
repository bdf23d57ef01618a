using System;
using System.Linq;
using Tests.Authentication;
using Tests.ClassicMode;
using Xunit;

namespace Tests.Battle
{
    /// <summary>
    /// The end of a friendly duel as the Player runs the game against the game server stand-in: the guest accepts a
    /// friend's invitation, loses the duel on its last chance and sees the end of battle popup without the play again
    /// button and the rating; its close goes home, whose rating is the one the duel started with.
    /// </summary>
    public class FriendlyDuelEndTests : IDisposable
    {
        private const string Popup = "Canvas/PopupEndOfBattle(Clone)";
        private const string Category = "Canvas/BattleModeScreen(Clone)/unityBattleContentWidget/categoryButtons/History/button";

        private readonly PlayerAgainstGameServer game = new PlayerAgainstGameServer();

        [Fact]
        public void ALostFriendlyDuelEndsOnItsPopupWithoutRematchOrRatingAndLeavesTheRatingAsItWas()
        {
            using (var player = game.Start())
            {
                player.Type(PlayerAgainstGameServer.SignUp("ivy").Concat(new[]
                {
                    "click Canvas/TutorialScreen(Clone)/overlay/continueButton", "frames 30",
                    "click Canvas/TutorialScreen(Clone)/overlay/continueButton", "frames 30",
                    "click Canvas/NewGamePopUp(Clone)/closeButton", "frames 30"
                }).ToArray());
                var store = game.Server.Store;
                var ivy = store.FindByEmail("ivy@example.com");
                var rating = ivy.EloRating;
                store.Invite(store.SignUp("kai@example.com"), ivy);
                // A tab change looks for invitations once the last look (cached for 5 s) is old.
                player.Type("seconds 6", "click Canvas/DockWidget(Clone)/Games/button", "wait", "frames 60",
                    "click Canvas/InvitationNotificationPopup(Clone)/acceptButton", "wait", "frames 60");
                // The friend has played out its chances with a right answer; the guest is left one chance.
                var duel = store.CurrentBattle(ivy, "FRIENDLY_TEAM_DUEL");
                duel.TeamA[0].Chances = 0;
                duel.TeamA[0].ScoreByCategory["History"] = 1;
                duel.TeamB[0].Chances = 1;

                var question = player.Type("click " + Category, "wait", "frames 60",
                    "click Canvas/BattleCategoryPopUp(Clone)/proceedButton", "wait", "frames 60", "list");
                var end = player.Type("click Canvas/QuestionScreen(Clone)/questionWidget/" + WrongAnswer(question),
                    "frames 120", "click Canvas/TutorialScreen(Clone)/overlay/continueButton", "frames 10",
                    "click Canvas/AnotherChancePopUp(Clone)/closeButton", "frames 60", "wait", "frames 300", "list");
                var home = player.Type("click " + Popup + "/closeButton", "frames 60", "wait", "frames 60", "list");

                Assert.Contains(Popup + "/title \"TID_YOU_LOST\"", end);
                Assert.DoesNotContain("playAgainButton", end);
                Assert.DoesNotContain(Popup + "/rating", end);
                Assert.Contains("Canvas/HomeScreen(Clone)/headerContainer/UserHeader(Clone)/eloText \"" + rating + "\"", home);
                Assert.Equal(rating, ivy.EloRating);
            }
        }

        public void Dispose()
        {
            game.Dispose();
        }

        /// <summary>An answer button other than the right one of the question shown.</summary>
        private static string WrongAnswer(string screen)
        {
            return ClassicTurn.Answers[((int) ClassicTurn.QuestionOn(screen)["correct"] + 1) % 4];
        }
    }
}
