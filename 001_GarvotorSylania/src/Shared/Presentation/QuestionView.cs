/*
 * Declares the question screen shared by game modes. It raises OnGuess with the chosen answer and
 * OnTimeUp when the clock runs out. Its caller drives it through Setup, FillQuestionData and the
 * Show methods. The feedback and animation methods return UniRx observables, so callers can run
 * the next step once each visual finishes. It also offers power-up, battle score and timer, streak
 * and banner controls, plus the four answer spotlight objects.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.ClassicMode.Core;
using Garvotor.Sylania.PowerUps;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets;
using UniRx;

namespace Garvotor.Sylania.Shared.Presentation
{
    public interface QuestionView
    {
        event Action OnTimeUp;
        event Action<AnswerOrdinal> OnGuess;
        void Setup(SoundPlayer soundPlayer);
        void Hide();
        void Show();
        void ShowInitialQuestion();
        IObservable<Unit> ShowWithFlip(bool useVfx = false);
        void FillQuestionData(Question question, int secondsToAnswer, GameMode gameMode);
        IObservable<Unit> ShowQuestionRateResumed(Question question, GameMode gameMode);
        IObservable<Unit> ShowCorrectFeedback(AnswerOrdinal correctAnswer);
        IObservable<Unit> ShowIncorrectFeedback(AnswerOrdinal correctAnswer, AnswerOrdinal guess);
        IObservable<Unit> ShowTimeUpFeedback();
        IObservable<Unit> ShowAnotherGuessFeedback();
        void SetButtonsInteractable(bool interactable);
        /// <summary>
        /// Takes a separate state for each answer ordinal, so each answer can be enabled, disabled
        /// or marked incorrect on its own.
        /// </summary>
        void SetAnswersStates(Dictionary<AnswerOrdinal, AnswerState> answerStates);
        void ShowStreakProgress(int currentStreak, int currentGoal);
        void ShowBattleScore(int playerScore, int opponentScore);
        void SetCategoryTitle(Category category);
        PowerUpsWidgetNavigator GetPowerUpsWidgetView();
        void UpdateTime(int time);
        void ShowDoubleGuessAnimation();
        void StopClock();
        /// <summary>
        /// Emits the QuestionRate the player gives, as an observable rather than an event.
        /// </summary>
        IObservable<QuestionRate> OnRate();
        void DisposeSubscriptions();
        void ShowNotEnoughGold();
        void BombAnswers(BombedAnswers bombedAnswers);
        void EnableBattleModeAssets(bool status = true);
        void ShowBattleTimer(float remainingSeconds);
        void HideBattleTimer();
        IObservable<Unit> PlayExtraTime();

        UnityEngine.GameObject GetFirstAnswerSpotlight();
        UnityEngine.GameObject GetSecondAnswerSpotlight();
        UnityEngine.GameObject GetThirdAnswerSpotlight();
        UnityEngine.GameObject GetFourthAnswerSpotlight();

        void ToggleBanner(bool shouldShow);
    }
}
