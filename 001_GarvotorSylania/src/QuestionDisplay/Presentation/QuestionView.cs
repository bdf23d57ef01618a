/*
 * Describes the question screen as a presenter sees it. The view raises OnGuess, OnTimeUp and
 * OnReportButtonClicked, and the presenter responds by filling question data, playing feedback and
 * updating answer states. It also toggles power-ups, timers, banners and the report flow. Methods
 * returning IObservable<Unit> stand for visual sequences, and callers chain their next step on the
 * emission, as the streaks presenter does after ShowCorrectFeedback or ShowWithFlip. The GameMode
 * argument in FillQuestionData and ShowQuestionRateResumed lets one view serve several modes.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.ClassicMode.Core;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Questions.Core.Domain;
using Garvotor.Sylania.QuestionReports.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets;
using UniRx;
using UnityEngine;
using AnswerState = Garvotor.Sylania.Questions.Core.Domain.AnswerState;
using Question = Garvotor.Sylania.Questions.Core.Domain.Question;

namespace Garvotor.Sylania.QuestionDisplay.Presentation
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
        /// <summary>
        /// useVfx defaults to false; the streaks presenter passes true only when the next question
        /// follows a skip power-up.
        /// </summary>
        IObservable<Unit> ShowWithFlip(bool useVfx = false);
        void FillQuestionData(Question question, int secondsToAnswer, GameMode gameMode);
        IObservable<Unit> ShowQuestionRateResumed(Question question, GameMode gameMode);
        IObservable<Unit> ShowCorrectFeedback(AnswerOrdinal correctAnswer);
        IObservable<Unit> ShowIncorrectFeedback(AnswerOrdinal correctAnswer, AnswerOrdinal guess);
        IObservable<Unit> ShowTimeUpFeedback();
        IObservable<Unit> ShowAnotherGuessFeedback();
        void SetButtonsInteractable(bool interactable);
        /// <summary>
        /// Takes the full map of answer states, so callers pass the whole current question state,
        /// as the streaks presenter does with questionState.Answers.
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
        /// <summary>
        /// Releases subscriptions held inside the view; the streaks presenter calls it from Hide
        /// after disposing its own.
        /// </summary>
        void DisposeSubscriptions();
        void ShowNotEnoughGold();
        void BombAnswers(BombedAnswers bombedAnswers);
        void EnableBattleModeAssets(bool status = true);
        void ShowBattleTimer(float remainingSeconds);
        void HideBattleTimer();
        IObservable<Unit> PlayExtraTime();
        GameObject GetFirstAnswerSpotlight();
        GameObject GetSecondAnswerSpotlight();
        GameObject GetThirdAnswerSpotlight();
        GameObject GetFourthAnswerSpotlight();
        void ToggleBanner(bool shouldShow);
        void EnableQuestionReport();
        void NavigateToQuestionReport(Question currentQuestion, string getGameLanguage, Action hideQuestionReport);
        void HideQuestionReport();
        void CloseAndResetDoubleGuessAnimation();
        void HideCategory();
        void ClearImage();
        void ShowImageQuestion(byte[] imageBytesValue, string currentQuestionStatement);
        IObservable<bool> ShowExtraTimePopup(PaymentReceipt paymentReceipt);
    }
}
