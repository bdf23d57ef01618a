/*
 * Question screen contract. The view raises time-up, guess and report events. Callers fill in
 * question data, drive feedback and toggle mode-specific widgets such as streak progress and
 * battle score. Flip, feedback, rate and extra-time methods return observables, so callers can
 * wait on them before the next step. OnRate emits the chosen QuestionRate and the extra-time popup
 * emits a bool.
 */
using Garvotor.Sylania.ClassicMode.Core;
using Garvotor.Sylania.PowerUps.UnityDelivery.Views;
using Garvotor.Sylania.Questions.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets;
using Garvotor.Sylania.Inventory.Core.Actions;
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using AnswerState = Garvotor.Sylania.Questions.Core.Domain.AnswerState;
using Question = Garvotor.Sylania.Questions.Core.Domain.Question;

namespace Garvotor.Sylania.QuestionDisplayOld.Presentation
{
    public interface QuestionView
    {
        event Action OnTimeUp;
        event Action<AnswerOrdinal> OnGuess;
        event Action OnReportButtonClicked;
        void Setup(SoundPlayer soundPlayer);
        void Hide();
        void Show();
        void ShowInitialQuestion();
        IObservable<Unit> ShowWithFlip(bool useVfx = false);
        /// <summary>
        /// Takes the answer time in seconds and the game mode along with the question.
        /// </summary>
        void FillQuestionData(Question question, int secondsToAnswer, GameMode gameMode);
        IObservable<Unit> ShowQuestionRateResumed(Question question, GameMode gameMode);
        IObservable<Unit> ShowCorrectFeedback(AnswerOrdinal correctAnswer);
        /// <summary>
        /// Incorrect feedback needs both the correct answer and the player's guess, while correct
        /// feedback needs only the correct answer.
        /// </summary>
        IObservable<Unit> ShowIncorrectFeedback(AnswerOrdinal correctAnswer, AnswerOrdinal guess);
        IObservable<Unit> ShowTimeUpFeedback();
        IObservable<Unit> ShowAnotherGuessFeedback();
        void SetButtonsInteractable(bool interactable);
        /// <summary>
        /// Sets a state for every listed answer ordinal in a single call.
        /// </summary>
        void SetAnswersStates(Dictionary<AnswerOrdinal, AnswerState> answerStates);
        void ShowStreakProgress(int currentStreak, int currentGoal);
        void ShowBattleScore(int playerScore, int opponentScore);
        void SetCategoryTitle(Category category);
        PowerUpsWidgetNavigator GetPowerUpsWidgetView();
        void UpdateTime(int time);
        void ShowDoubleGuessAnimation();
        void StopClock();
        IObservable<QuestionRate> OnRate();
        IObservable<Unit> PlayRate();
        void DisposeSubscriptions();
        void ShowNotEnoughGold();
        void BombAnswers(BombedAnswers bombedAnswers);
        void EnableBattleModeAssets(bool status = true);
        void ShowBattleTimer(float remainingSeconds);
        void HideBattleTimer();
        IObservable<Unit> PlayExtraTime();
        /// <summary>
        /// Four getters return one spotlight object for each answer slot, first through fourth.
        /// </summary>
        GameObject GetFirstAnswerSpotlight();
        GameObject GetSecondAnswerSpotlight();
        GameObject GetThirdAnswerSpotlight();
        GameObject GetFourthAnswerSpotlight();
        void ToggleBanner(bool shouldShow);
        void EnableQuestionReport();
        /// <summary>
        /// Receives the current question, a language string and a callback that it can invoke to
        /// hide the report.
        /// </summary>
        void NavigateToQuestionReport(Question currentQuestion, string getGameLanguage, Action hideQuestionReport);
        void HideQuestionReport();
        void CloseAndResetDoubleGuessAnimation();
        void HideCategory();
        void ClearImage();
        /// <summary>
        /// Shows raw image bytes together with the question statement text.
        /// </summary>
        void ShowImageQuestion(byte[] imageBytesValue, string currentQuestionStatement);
        /// <summary>
        /// Takes a payment receipt and emits the bool answer from the extra-time popup.
        /// </summary>
        IObservable<bool> ShowExtraTimePopup(PaymentReceipt paymentReceipt);
    }
}
