using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Tests.Authentication;
using Tests.ClassicMode;
using Xunit;

namespace Tests.Events
{
    /// <summary>
    /// The live event as the Player runs the game against the game server stand-in: home's events button names the
    /// event and opens its lobby, whose first challenge opens a bingo card aiming at the challenge's target; right
    /// answers on the card's tiles add to its score until the card is won, whose close goes back to the lobby that
    /// completes the challenge: its crowns paid once, the next challenge playable.
    /// </summary>
    public class LiveEventTests : IDisposable
    {
        private const string Home = "Canvas/HomeScreen(Clone)";
        private const string Lobby = "Canvas/EventsLobbyScreen(Clone)";
        private const string Card = "Canvas/BingoScreen(Clone)";
        private const string FirstChallenge = Lobby + "/showdownScrollRect/challengeTemplate(Clone)#3";

        /// <summary>
        /// The steps list home, then the lobby, then the card, so one text holds all three lists;
        /// the first test's assertions depend on that.
        /// </summary>
        private static readonly string[] OpenFirstChallenge =
        {
            "frames 60", "wait", "list", "click " + Home + "/eventsButton/enterEventButton", "wait", "frames 60", "list",
            "click " + FirstChallenge + "/playButton", "wait", "frames 60", "list"
        };

        /// <summary>
        /// The card is listed once it has started, so both Score and the TappableTile pattern can
        /// read it.
        /// </summary>
        private static readonly string[] StartCard =
        {
            "click Canvas/PopUpBingoRules(Clone)/closeButton", "frames 60", "click " + Card + "/startGameButton", "seconds 3", "list"
        };

        /// <summary>A tile's button that takes a tap, its path the group.</summary>
        private static readonly string TappableTile = "(" + Regex.Escape(Card) + "/card/\\S+/button) \\[button\\]";

        private readonly PlayerAgainstGameServer game = new PlayerAgainstGameServer();

        [Fact]
        public void HomesEventsButtonOpensTheLobbyWhoseFirstChallengeOpensACardAimingAtItsTarget()
        {
            var screen = game.Run(PlayerAgainstGameServer.SignUp("uma").Concat(OpenFirstChallenge).ToArray());

            Assert.Contains(Home + "/eventsButton/label \"TID_event_name_tictac5\"", screen);
            Assert.Contains(Lobby + "/progressWidget/progressLabel \"0/3\"", screen);
            Assert.Contains(Lobby + "/ticketsQuantity \"3\"", screen);
            Assert.Contains(FirstChallenge + "/rewardLabel \"x1\"", screen);
            Assert.Contains(Lobby + "/showdownScrollRect/challengeTemplate(Clone)/rewardLabel \"x3\"", screen);
            Assert.Contains(Card + "/objectiveScoreLabel \"30\"", screen);
        }

        [Fact]
        public void RightAnswersOnTheCardsTilesScoreUntilTheCardIsWonWhoseCloseCompletesTheChallengeInTheLobby()
        {
            // Each Type goes to the same running player, so every step continues from the screen
            // the step before it left.
            using (var player = game.Start())
            {
                player.Type(PlayerAgainstGameServer.SignUp("vic").Concat(OpenFirstChallenge).ToArray());
                var screen = player.Type(StartCard);
                var scores = new List<int> { Score(screen) };
                var answered = new List<string>();
                // The loop stops at the finish popup or after 25 tapped tiles, so a card that is
                // never won cannot keep the test running forever.
                while (!screen.Contains("Canvas/BingoFinishPopup(Clone)") && answered.Count < 25)
                {
                    // This takes the first tappable tile that has not been tapped yet; if every
                    // listed tile was already tapped, First throws and the test fails.
                    var tile = Regex.Matches(screen, TappableTile)
                        .Select(match => match.Groups[1].Value).First(path => !answered.Contains(path));
                    answered.Add(tile);
                    var question = player.Type("click " + tile, "wait", "frames 60", "list");
                    screen = player.Type("click Canvas/QuestionScreen(Clone)/questionWidget/" + RightAnswer(question),
                        "frames 120", "wait", "frames 60", "seconds 5", "list");
                    scores.Add(Score(screen));
                }

                // Sorted and distinct equals the list only when each score is above the one
                // before: 0, 10, 20, 30 passes, but 0, 10, 10 fails because Distinct drops the
                // repeated score.
                Assert.Equal(scores.OrderBy(score => score).Distinct(), scores);
                // 30 is the objective the card shows for the first challenge, as the first test
                // checks.
                Assert.True(scores.Last() >= 30);
                Assert.Contains("Canvas/BingoFinishPopup(Clone)/amountText \"1\"", screen);
                var lobby = player.Type("click Canvas/BingoFinishPopup(Clone)/close", "frames 60", "wait", "frames 60", "list");
                Assert.Contains("Canvas/ShowdownChallengeRewardPopup(Clone)/amountText \"1\"", lobby);
                lobby = player.Type("click Canvas/ShowdownChallengeRewardPopup(Clone)/closeButton", "frames 120", "list");
                Assert.Contains(Lobby + "/progressWidget/progressLabel \"1/3\"", lobby);
                // The server's record holds exactly the one crown, so the reward was paid once
                // even after both popups.
                Assert.Equal(1, game.Server.Store.FindByEmail("vic@example.com").Amount("crown"));
                var next = player.Type("click " + Lobby + "/showdownScrollRect/challengeTemplate(Clone)#2/playButton", "wait", "frames 60", "list");
                Assert.Contains(Card + "/objectiveScoreLabel \"80\"", next);
            }
        }

        [Fact]
        public void TheCardShownAgainAfterAQuestionTakesNoTapOnItsTilesUntilItSpinsAgain()
        {
            using (var player = game.Start())
            {
                player.Type(PlayerAgainstGameServer.SignUp("wes").Concat(OpenFirstChallenge).ToArray());
                var screen = player.Type(StartCard);
                var tile = Regex.Match(screen, TappableTile).Groups[1].Value;
                var question = player.Type("click " + tile, "wait", "frames 60", "list");
                // Only 5 frames pass after the answer, so the card can be caught as soon as it
                // comes back.
                screen = player.Type("click Canvas/QuestionScreen(Clone)/questionWidget/" + RightAnswer(question), "frames 5", "list");
                // This polls in 5-frame steps, at most 200 times, until the card's score label is
                // listed.
                for (var step = 0; step < 200 && !screen.Contains(Card + "/scoreLabel"); step++)
                {
                    screen = player.Type("frames 5", "list");
                }

                Assert.Contains(Card + "/scoreLabel \"0\"", screen);
                Assert.DoesNotMatch(TappableTile, screen);
            }
        }

        public void Dispose()
        {
            game.Dispose();
        }

        private static int Score(string screen)
        {
            // Takes the first scoreLabel value in the given text and parses it as an integer.
            return int.Parse(Regex.Match(screen, Regex.Escape(Card) + "/scoreLabel \"(\\d+)\"").Groups[1].Value);
        }

        /// <summary>The answer button of the question shown.</summary>
        private static string RightAnswer(string screen)
        {
            // The data file's "correct" field indexes Answers; for example, a correct value of 2
            // gives "thirdAnswer".
            return ClassicTurn.Answers[(int) ClassicTurn.QuestionOn(screen)["correct"]];
        }
    }
}
