/*
 * Runs one streaks-mode challenge from the view's start event until the stage is won or the streak
 * is lost. On start it subscribes to the guess, time-up, skip and power-up-failure streams and
 * shows the current question. Each outcome first runs a core action and then, usually after a
 * short wait, either shows the next question, offers another chance, sends guesses to fetch more
 * questions, or ends the streak with metrics, a life loss, an interstitial and the try-again
 * modal. Every subscription and pending wait goes into one Disposer, which is disposed when the
 * view hides. currentChallenge and OnGameLost are shared state that the handlers read and replace.
 */
using System;
using Garvotor.Sylania.Ads.Core.Services;
using Garvotor.Sylania.Loader.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.QuestionDisplay.Core;
using Garvotor.Sylania.Questions.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.StreaksMode.Core;
using Garvotor.Sylania.StreaksMode.Core.Actions;
using Garvotor.Sylania.StreaksMode.Core.Domain;
using Garvotor.Sylania.StreaksMode.Presentation.Navigation;
using Garvotor.Sylania.StreaksMode.Presentation.Widgets;
using Garvotor.Sylania.StreaksMode.Shared;
using Garvotor.Sylania.Inventory.Presentation;
using Garvotor.Utilities.Rx;
using Functional.Maybe;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.StreaksMode.Presentation
{
    public class StreaksQuestionPresenter
    {
        /// <summary>
        /// Wait in seconds before the step that follows a correct or incorrect guess, a time-up, or
        /// a final stage result.
        /// </summary>
        private const float SecondsToWaitAfterGuessing = 1;
        /// <summary>
        /// Countdown length in seconds, sent to the timer stream each time a question is shown.
        /// </summary>
        private const int SecondsToAnswer = 20;

        private readonly StreaksQuestionView view;
        private readonly Guess guessAction;
        private readonly TimeUp timeUpAction;
        private readonly SkipQuestion skipQuestion;
        private readonly GetCurrentQuestion getCurrentQuestion;
        private readonly GetCurrentStreak getCurrentStreak;
        private readonly GetCurrentGoal getCurrentGoal;
        private readonly SendGuesses sendGuesses;
        private readonly StreaksInventoryGateway inventoryGateway;
        private readonly CyclicInterstitialStrategy cyclicInterstitialStrategy;
        private readonly InterstitialService interstitialService;
        private readonly OutOfLivesPresenter outOfLivesPresenter;
        private readonly StreaksAnotherChanceGateway anotherChanceGateway;
        private readonly StreaksModeShopPopupGateway shopPopupGateway;
        private readonly StreaksModeMainNavigator navigator;
        private readonly Metrics metrics;

        private readonly IObserver<NewQuestion> newQuestionEmitter;
        private readonly IObserver<GameProgress> gameProgressEmitter;
        private readonly IObserver<int> startTimerEmitter;
        private readonly IObservable<AnswerOrdinal> correctGuessReceiver;
        private readonly IObservable<IncorrectGuess> incorrectGuessReceiver;
        private readonly IObservable<Unit> timeUpReceiver;
        private readonly IObservable<Unit> skipReceiver;
        private readonly IObservable<Unit> powerUpUseFailedReceiver;
        private readonly LoaderView loader;
        private readonly IScheduler rxScheduler;

        /// <summary>
        /// Holds the receiver subscriptions, the delayed callbacks from ExecuteAfterWait and the
        /// in-flight server requests, so one Dispose on hide cancels all of them.
        /// </summary>
        private readonly Disposer subscriptions = new Disposer();

        /// <summary>
        /// Replaced by the challenge returned from the server when the streak is lost, so later
        /// metrics and the try-again modal use the updated stage.
        /// </summary>
        private Challenge currentChallenge;
        /// <summary>
        /// Follow-up that runs after the try-again modal opens. It is reset to a no-op per
        /// challenge and becomes ShowShopPopup after a failed power-up use.
        /// </summary>
        private Action OnGameLost;

        public StreaksQuestionPresenter(
            StreaksQuestionView view,
            GetCurrentQuestion getCurrentQuestion,
            Guess guessAction,
            TimeUp timeUpAction,
            SkipQuestion skipQuestion,
            GetCurrentStreak getCurrentStreak,
            GetCurrentGoal getCurrentGoal,
            SendGuesses sendGuesses,
            StreaksInventoryGateway inventoryGateway,
            CyclicInterstitialStrategy cyclicInterstitialStrategy,
            InterstitialService interstitialService,
            OutOfLivesPresenter outOfLivesPresenter,
            StreaksAnotherChanceGateway anotherChanceGateway,
            StreaksModeShopPopupGateway shopPopupGateway,
            StreaksModeMainNavigator navigator,
            Metrics metrics,

            IObserver<NewQuestion> newQuestionEmitter,
            IObserver<GameProgress> gameProgressEmitter,
            IObserver<int> startTimerEmitter,
            IObservable<AnswerOrdinal> correctGuessReceiver,
            IObservable<IncorrectGuess> incorrectGuessReceiver,
            IObservable<Unit> timeUpReceiver,
            IObservable<Unit> skipReceiver,
            IObservable<Unit> powerUpUseFailedReceiver,
            LoaderView loader,
            IScheduler rxScheduler)
        {
            this.view = view;
            this.guessAction = guessAction;
            this.timeUpAction = timeUpAction;
            this.skipQuestion = skipQuestion;
            this.getCurrentQuestion = getCurrentQuestion;
            this.getCurrentStreak = getCurrentStreak;
            this.getCurrentGoal = getCurrentGoal;
            this.sendGuesses = sendGuesses;
            this.inventoryGateway = inventoryGateway;
            this.cyclicInterstitialStrategy = cyclicInterstitialStrategy;
            this.interstitialService = interstitialService;
            this.outOfLivesPresenter = outOfLivesPresenter;
            this.anotherChanceGateway = anotherChanceGateway;
            this.shopPopupGateway = shopPopupGateway;
            this.navigator = navigator;
            this.metrics = metrics;

            this.newQuestionEmitter = newQuestionEmitter;
            this.gameProgressEmitter = gameProgressEmitter;
            this.startTimerEmitter = startTimerEmitter;
            this.correctGuessReceiver = correctGuessReceiver;
            this.incorrectGuessReceiver = incorrectGuessReceiver;
            this.timeUpReceiver = timeUpReceiver;
            this.skipReceiver = skipReceiver;
            this.powerUpUseFailedReceiver = powerUpUseFailedReceiver;
            this.loader = loader;
            this.rxScheduler = rxScheduler;

            // Delegates run in the order they were added, so the receivers are subscribed before
            // PresentChallenge emits the first question. The subscriptions are made on each
            // challenge start and released on hide.
            view.OnStartChallenge += _ => ListenEvents();
            view.OnHide += StopListeningEvents;

            view.OnStartChallenge += PresentChallenge;
        }

        private void ListenEvents()
        {
            correctGuessReceiver.Subscribe(CorrectGuess).AddTo(subscriptions);
            incorrectGuessReceiver.Subscribe(IncorrectGuess).AddTo(subscriptions);
            timeUpReceiver.Subscribe(_ => TimeUp()).AddTo(subscriptions);
            skipReceiver.Subscribe(_ => SkipQuestion()).AddTo(subscriptions);
            powerUpUseFailedReceiver.Subscribe(_ => PowerUpUseFailed()).AddTo(subscriptions);
        }

        private void PresentChallenge(Challenge challenge)
        {
            currentChallenge = challenge;
            anotherChanceGateway.Prepare();
            // Restarts the interstitial cycle for this challenge, which ContinueToNextQuestion
            // later advances before each question.
            cyclicInterstitialStrategy.Start(5);
            OnGameLost = () => { };
            EmitCurrentGameProgress();
            // If no current question is available, nothing is shown here. Unlike
            // ContinueToNextQuestion, this call does not request more questions.
            getCurrentQuestion.Execute().Do(question => ShowQuestion(question));
        }

        private void ShowQuestion(Question question, bool allowPowerups = true)
        {
            // Passing allowPowerups as false selects the variant without power-ups. This is used
            // for the question that follows a skip.
            newQuestionEmitter.OnNext(allowPowerups
                ? NewQuestion.WithPowerups(question, GameMode.STREAKS)
                : NewQuestion.WithoutPowerups(question, GameMode.STREAKS));
            startTimerEmitter.OnNext(SecondsToAnswer);
        }

        private void CorrectGuess(AnswerOrdinal answer)
        {
            guessAction.Execute(answer);
            // Emitted after the guess is recorded, so the view receives the updated streak.
            EmitCurrentGameProgress();
            // For example, with a goal of 10 and a streak of 10 after this guess, the victory
            // guesses are sent. A streak of 7 instead moves to the next question after one second.
            var streakIsFinished = GetCurrentGoal().Equals(GetCurrentStreak());

            if (streakIsFinished)
                SendVictoryGuesses();
            else
                ExecuteAfterWait(SecondsToWaitAfterGuessing, () => ContinueToNextQuestion());
        }

        private void IncorrectGuess(IncorrectGuess incorrectGuess)
        {
            // The wrong answer is still recorded through the Guess action before another chance is
            // offered.
            guessAction.Execute(incorrectGuess.Guess);
            ExecuteAfterWait(SecondsToWaitAfterGuessing, ShowAnotherChanceIfAvailable);
        }

        private void TimeUp()
        {
            timeUpAction.Execute();
            ExecuteAfterWait(SecondsToWaitAfterGuessing, ShowAnotherChanceIfAvailable);
        }

        private void SkipQuestion()
        {
            skipQuestion.Execute();
            // A skip waits only 0.2 s and shows the next question without power-ups.
            ExecuteAfterWait(0.2f, () => ContinueToNextQuestion(false));
        }

        private void ShowAnotherChanceIfAvailable()
        {
            // The offer receives the current stage and streak. A true result resumes play; false
            // ends the streak.
            anotherChanceGateway.PresentAnotherChance(currentChallenge.CurrentStage, getCurrentStreak.Execute())
                .Do(HandleAnotherChanceResult).Subscribe().AddTo(subscriptions);
        }

        private void HandleAnotherChanceResult(bool success)
        {
            if (success)
                ContinueToNextQuestion();
            else
                OnStreakLost();
        }

        private void ContinueToNextQuestion(bool allowPowerups = true)
        {
            // The next question is read only once Advance emits. When no local question remains,
            // the accumulated guesses are sent to the server to obtain more.
            cyclicInterstitialStrategy.Advance().Do(_ =>
            {
                getCurrentQuestion.Execute().Do(question => ShowQuestion(question, allowPowerups))
                    .DoWhenAbsent(RetrieveMoreQuestions);
            }).Subscribe().AddTo(subscriptions);
        }

        private void RetrieveMoreQuestions()
        {
            // The loader is shown during the request. If the stage is still in progress but no
            // question is available yet, this path can run again.
            sendGuesses.Execute().ShowLoading(loader).Do(ProcessStageState).Subscribe().AddTo(subscriptions);
        }

        private void ProcessStageState(StageState stageState)
        {
            if (stageState.IsInProgress)
                ContinueToNextQuestion();
            else
                OnStreakLost();
        }

        private void SendVictoryGuesses()
        {
            // Metrics use currentChallenge as it was before the server response.
            SendStageCompletedMetrics(currentChallenge);
            anotherChanceGateway.Reset();
            sendGuesses.Execute().ShowLoading(loader).Do(OnFinalGuessesResponse).Subscribe().AddTo(subscriptions);
        }

        private void OnFinalGuessesResponse(StageState stageState)
        {
            // Crowns are added at once, while the navigation back to main is delayed by
            // SecondsToWaitAfterGuessing.
            if (stageState.StageUnlocked)
                stageState.Challenge.Do(AdvanceStageInMain).Do(AddCrownsReward);
            else
                stageState.Challenge.Do(GoBackToMain);
        }

        private void PowerUpUseFailed()
        {
            // A failed power-up does not end the game. It only makes the next loss open the shop
            // popup after the try-again modal.
            OnGameLost = ShowShopPopup;
        }

        private void ShowShopPopup()
        {
            shopPopupGateway.ShowShopPopup();
            // Resetting to a no-op makes the shop popup appear at most once per failed power-up.
            OnGameLost = () => { };
        }

        private void AddCrownsReward(Challenge challenge)
        {
            // Reads the reward at index CurrentStage - 1, so CurrentStage 3 reads Stages[2]. This
            // requires CurrentStage of at least 1.
            var reward = challenge.Stages[challenge.CurrentStage - 1].Reward;
            inventoryGateway.AddCrowns(reward);
        }

        private void AdvanceStageInMain(Challenge challenge)
        {
            ExecuteAfterWait(SecondsToWaitAfterGuessing,
                () => { navigator.GoBackToMainAndAdvanceStage(challenge); });
        }

        private void GoBackToMain(Challenge challenge)
        {
            ExecuteAfterWait(SecondsToWaitAfterGuessing, () => { navigator.GoBackToMainAfterLosing(challenge); });
        }

        private void OnStreakLost()
        {
            anotherChanceGateway.Reset();
            // The steps run in order: the challenge is updated, end metrics are sent, and a life
            // is lost. The try-again modal opens only after interstitialService.Show emits.
            sendGuesses.Execute()
                .ShowLoading(loader)
                .Do(SetChallenge)
                .Do(_ => SendEndMetrics())
                .Do(_ => LoseOneLife())
                .SelectMany(_ => interstitialService.Show())
                .Do(_ => ShowTryAgainPopup())
                .Subscribe()
                .AddTo(subscriptions);
        }

        private void ShowTryAgainPopup()
        {
            navigator.OpenTryAgainModal(GetCurrentStreak(), GetCurrentGoal(), currentChallenge);
            // Runs the no-op or the shop popup, whichever PowerUpUseFailed last arranged.
            OnGameLost();
        }

        private void SetChallenge(StageState stageState)
        {
            stageState.Challenge.Do(updatedChallenge => { currentChallenge = updatedChallenge; });
        }

        private void LoseOneLife()
        {
            inventoryGateway.LoseOneLife();

            // The video reward is prepared only when the remaining lives are not enough.
            if (!inventoryGateway.HasEnoughLives())
                outOfLivesPresenter.PrepareVideoReward();
        }

        private void SendEndMetrics()
        {
            metrics.EndStreaksModeGame(GetCurrentStreak(), GetCurrentGoal(), currentChallenge.CurrentStage);
        }

        private void SendStageCompletedMetrics(Challenge theChallenge)
        {
            metrics.CompleteStreaksModeGame(GetCurrentStreak(), GetCurrentGoal(), theChallenge.CurrentStage,
                theChallenge.CurrentStageReward);
        }

        private void EmitCurrentGameProgress()
        {
            gameProgressEmitter.OnNext(GetCurrentGameProgress());
        }

        private GameProgress GetCurrentGameProgress()
        {
            return new GameProgress(GetCurrentStreak(), GetCurrentGoal());
        }

        private int GetCurrentStreak()
        {
            return getCurrentStreak.Execute();
        }

        private int GetCurrentGoal()
        {
            return getCurrentGoal.Execute();
        }

        private void StopListeningEvents()
        {
            // Also cancels pending waits and server requests, so none of their callbacks run after
            // the view hides.
            subscriptions.Dispose();
        }

        private void ExecuteAfterWait(float seconds, Action action)
        {
            // The wait and its callback are added to subscriptions, so hiding the view cancels a
            // delayed action.
            Wait(seconds).Subscribe(_ => action()).AddTo(subscriptions);
        }

        private IObservable<Unit> Wait(float seconds)
        {
            // With the immediate scheduler the delay is skipped and the action runs synchronously
            // in the caller.
            if (rxScheduler == Scheduler.Immediate)
                return Observable.ReturnUnit();

            return Observable.Timer(TimeSpan.FromSeconds(seconds), rxScheduler).AsUnitObservable();
        }
    }
}
