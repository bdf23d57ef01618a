using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Tests.Authentication;
using Xunit;

namespace Tests.ClassicMode
{
    /// <summary>
    /// A new player's classic turn as the Player runs it against the game server stand-in: a missed question's another
    /// chance, paid in gold, deals the turn's second chance question, and its price leaves the gold once, on the device
    /// and on the server.
    /// </summary>
    public class AnotherChanceForGoldTests : IDisposable
    {
        private readonly PlayerAgainstGameServer game = new PlayerAgainstGameServer();

        [Fact]
        public void AMissedQuestionsAnotherChanceForGoldDealsTheSecondChanceQuestionAndChargesItOnce()
        {
            game.Run(PlayerAgainstGameServer.SignUp("gus"));
            using (var player = game.Start())
            {
                var missed = ClassicTurn.QuestionOn(player.Type(ClassicTurn.ToTheFirstQuestion));
                var wrong = ((int) missed["correct"] + 1) % 4;
                player.Type("click Canvas/QuestionScreen(Clone)/questionWidget/" + ClassicTurn.Answers[wrong], "frames 120",
                    "click Canvas/TutorialScreen(Clone)/overlay/continueButton", "frames 10");
                var second = ClassicTurn.QuestionOn(player.Type("click Canvas/AnotherChancePopUp(Clone)/acceptWithGoldBigButton",
                    "frames 60", "list"));

                Assert.NotEqual((long) missed["id"], (long) second["id"]);
                Assert.Equal((string) missed["category"], (string) second["category"]);
                player.Type("click Canvas/QuestionScreen(Clone)/questionWidget/firstAnswer", "frames 120",
                    "click Canvas/QuestionScreen(Clone)/ratePositiveButton", "wait", "frames 120");
            }
            var home = game.Run("frames 60", "wait", "frames 30", "list");

            // 500 gold at sign-up, less the another chance's price of 50 (Data/app-settings.json).
            Assert.Contains("UserHeader(Clone)/goldText \"450\"", home);
        }

        public void Dispose()
        {
            game.Dispose();
        }
    }

    /// <summary>The README's classic game for a new player, and the question a screen shows, from the server's data file.</summary>
    internal static class ClassicTurn
    {
        public static readonly string[] Answers = { "firstAnswer", "secondAnswer", "thirdAnswer", "fourthAnswer" };

        /// <summary>From the start to home, to the first question past the tutorial's steps, then the screen's list.</summary>
        public static readonly string[] ToTheFirstQuestion =
        {
            "frames 60", "wait", "frames 30",
            "click Canvas/HomeScreen(Clone)/createGameButton", "frames 30",
            "click Canvas/TutorialScreen(Clone)/overlay/continueButton", "frames 10",
            "click Canvas/NewGamePopUp(Clone)/classicModeButton", "wait", "frames 60",
            "click Canvas/TutorialScreen(Clone)/overlay/continueButton", "frames 10",
            "click Canvas/BoardScreen(Clone)/gameCreationView/createGameButton", "wait", "frames 60",
            "click Canvas/TutorialScreen(Clone)/overlay/continueButton", "frames 10",
            "click Canvas/BoardScreen(Clone)/rouletteContainer/DefaultRoulette(Clone)/spinButton", "frames 300",
            "click Canvas/CategoryPopup(Clone)/proceedButton", "frames 60", "list"
        };

        public static JsonNode QuestionOn(string screen)
        {
            var statement = Regex.Matches(screen, "questionWidget/statement \"(.*)\"").Cast<Match>().Last().Groups[1].Value;
            var questions = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "questions.json")));
            return questions.AsArray().First(question => (string) question["text"] == statement);
        }
    }
}
