using System;
using System.Linq;
using Tests.Authentication;
using Xunit;

namespace Tests.ClassicMode
{
    /// <summary>
    /// Reporting a classic question as the Player runs it against the game server stand-in: the report popup lists the
    /// report types, and the report of the type picked, for that question, reaches the analytics the device logs.
    /// </summary>
    public class QuestionReportLogTests : IDisposable
    {
        private readonly PlayerAgainstGameServer game = new PlayerAgainstGameServer();

        [Fact]
        public void AReportedQuestionIsLoggedWithItsIdAndTheTypePicked()
        {
            game.Run(PlayerAgainstGameServer.SignUp("ria"));
            var screen = game.Run(ClassicTurn.ToTheFirstQuestion.Concat(new[]
            {
                "click Canvas/QuestionScreen(Clone)/reportButton", "frames 30", "list",
                "click Canvas/QuestionReportPopup(Clone)/reportTypesView/WRONG_ANSWER",
                "click Canvas/QuestionReportPopup(Clone)/reportButton", "frames 30"
            }).ToArray());

            Assert.Contains("QuestionReportPopup(Clone)/reportTypesView/OFFENSIVE [toggle on]", screen);
            Assert.Contains("QuestionReportPopup(Clone)/reportTypesView/SPAM [toggle off]", screen);
            Assert.Contains("event gpy_question_report {question_id: " + (long) ClassicTurn.QuestionOn(screen)["id"] +
                            ", report_type: WRONG_ANSWER", screen);
        }

        public void Dispose()
        {
            game.Dispose();
        }
    }
}
