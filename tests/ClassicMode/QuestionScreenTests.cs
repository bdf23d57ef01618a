/*
 * Drives the QuestionScreen prefab directly: answer taps raise OnGuess with the answer's place,
 * and the countdown text follows the frame loop. The constructor creates the prefab and gives it a
 * SoundPlayer before any test shows it.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.QuestionDisplayOld.UnityDelivery;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.UnityDelivery;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using AnswerState = Garvotor.Sylania.Questions.Core.Domain.AnswerState;

namespace Tests.ClassicMode
{
    public class QuestionScreenTests
    {
        private readonly UnityQuestionView view;

        public QuestionScreenTests()
        {
            FrameLoop.Reset();
            view = Object.Instantiate(Resources.Load<UnityQuestionView>("Prefabs/QuestionScreen"));
            view.Setup(new SoundPlayer(1, new SoundEffectsEmmiter()));
        }

        [Fact]
        public void ATappedAnswerIsGuessedByItsPlaceAndAWrongAnswerTakesNoMoreTaps()
        {
            var guesses = new List<AnswerOrdinal>();
            view.OnGuess += guesses.Add;
            view.Show();

            Tap("thirdAnswer");
            // Marking the third answer Incorrect makes the next tap on it raise nothing, while the
            // other answers still respond.
            view.SetAnswersStates(new Dictionary<AnswerOrdinal, AnswerState> { { AnswerOrdinal.Third, AnswerState.Incorrect } });
            Tap("thirdAnswer");
            Tap("secondAnswer");

            Assert.Equal(new[] { AnswerOrdinal.Third, AnswerOrdinal.Second }, guesses);
        }

        [Fact]
        public void TheCountdownRunsDownAsThePlayersFramesPass()
        {
            // The timer counts on the wall clock; the Player's frames keep pace with it.
            FrameLoop.KeepPace = true;
            // FrameLoop is shared between tests, so KeepPace is set back in finally even if a step
            // throws.
            try
            {
                view.Show();
                view.UpdateTime(20);
                FrameLoop.RunSeconds(2f);
            }
            finally
            {
                FrameLoop.KeepPace = false;
            }

            // Twenty seconds less about two gives at most 18; the range down to 15 allows for
            // timing.
            Assert.InRange(int.Parse(Find<TMPro.TextMeshProUGUI>("Text").text), 15, 18);
        }

        private void Tap(string answer)
        {
            Find<Button>(answer).OnPointerClick(null);
        }

        private T Find<T>(string name) where T : Component
        {
            return view.GetComponentsInChildren<T>(true).First(component => component.name == name);
        }
    }
}
