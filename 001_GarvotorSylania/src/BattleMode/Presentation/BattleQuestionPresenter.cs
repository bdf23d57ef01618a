/*
 * Runs one answering streak of a battle. When the view starts answering, it subscribes to the
 * guess, time-up, skip and power-up-failure streams, fetches a question for the category, shows it
 * with a per-question countdown and saves it as a pending guess. A correct answer raises the local
 * score and fetches another question after a short wait. A wrong answer or a time-up ends the
 * streak: while enough battle time remains it offers a paid extra chance, and otherwise it sends
 * the recorded answers, deletes the pending guess, shows ads and navigates back to the battle
 * board. A per-frame battle timer runs alongside and raises time-up when the battle clock runs
 * out, and all subscriptions share one disposer that is released when the view hides.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using Garvotor.Sylania.BattleMode.Core;
using Garvotor.Sylania.BattleMode.Core.Actions;
using Garvotor.Sylania.BattleMode.Core.Actions.AntiCheat;
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.BattleMode.Core.Domain.Services;
using Garvotor.Sylania.BattleMode.Presentation.Navigators;
using Garvotor.Sylania.BattleMode.Shared;
using Garvotor.Sylania.Loader.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.QuestionDisplay.Core;
using Garvotor.Sylania.Questions.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Utilities.Rx;
using Functional.Maybe;
using UnityEngine;
using Question = Garvotor.Sylania.Questions.Core.Domain.Question;

namespace Garvotor.Sylania.BattleMode.Presentation
{
    public class BattleQuestionPresenter
    {
        private const float SecondsToWaitAfterGuessing = 1; // delay to wait after a question is correctly or incorrectly guessed

        /// <summary>
        /// The extra-chance popup is offered only when SecondsForBattleFinish is strictly greater
        /// than this value.
        /// </summary>
        private const int SecondsToShowSecondChance = 20;

        /// <summary>
        /// Upper bound for the per-question countdown; SecondsToAnswerQuestion lowers it when less
        /// battle time is left.
        /// </summary>
        private const int SecondsToAnswer = 20;

        private readonly BattleQuestionView view;
        private readonly SendGuesses sendGuesses;
        private readonly FindQuestion findQuestion;
        private readonly SavePendingGuess savePendingGuess;
        private readonly DeletePendingGuess deletePendingGuess;
        private readonly BattleQuestionNavigator navigator;
        private readonly BattleAnswerGateway battleAnswerGateway;
        private readonly TryToUseAnotherChance tryToUseAnotherChance;
        private readonly BattleAnotherChanceGateway goldAnotherChanceGateway;
        private readonly BattleModeShopPopupGateway battleModeShopPopupGateway;
        private readonly BattleAdsService battleAdsService;
        private readonly Metrics metrics;

        private readonly IObserver<NewQuestion> newQuestionEmitter;
        private readonly IObserver<int> startTimerEmitter;
        private readonly IObserver<int> gameSecondsLeftEmitter;
        private readonly IObserver<Unit> timeUpEmitter;
        private readonly IObserver<CurrentPlayerScores> currentPlayerScoresEmitter;

        private readonly IObservable<AnswerOrdinal> correctGuessReceiver;
        private readonly IObservable<IncorrectGuess> incorrectGuessReceiver;
        private readonly IObservable<Unit> timeUpReceiver;
        private readonly IObservable<Unit> skipReceiver;
        private readonly IObservable<Unit> powerUpUseFailedReceiver;

        private readonly LoaderView loader;
        private readonly IScheduler rxScheduler;

        /// <summary>
        /// Holds every Rx subscription of a streak, including the battle timer, so hiding the view
        /// stops them all together.
        /// </summary>
        private readonly Disposer subscriptions = new Disposer();
        /// <summary>
        /// Kept separately so that starting a new battle timer can dispose the previous one; it
        /// starts as an empty disposer so the first Dispose call has an object to act on.
        /// </summary>
        private IDisposable timerSubscription = new Disposer();

        /// <summary>
        /// Answers recorded in the current streak, at most one per question id; they are sent as
        /// the guesses when the streak is lost and cleared when a new streak is presented.
        /// </summary>
        private readonly List<BattleAnswer> answers = new List<BattleAnswer>();

        private BattleGame currentGame;
        private Question currentQuestion;
        private Category currentCategory;
        private int playerScore;
        private int opponentScore;
        /// <summary>
        /// Set when a power-up use fails; the shop popup is then shown once when the streak ends.
        /// </summary>
        private bool mustPresentShop;
        /// <summary>
        /// Chances the player had when the streak started, used to derive the chances left that are
        /// passed to the ad service.
        /// </summary>
        private int playerChancesBeforeGuess;

        public BattleQuestionPresenter(BattleQuestionView view,
            SendGuesses sendGuesses,
            FindQuestion findQuestion,
            SavePendingGuess savePendingGuess,
            DeletePendingGuess deletePendingGuess,
            BattleQuestionNavigator navigator,
            BattleAnswerGateway battleAnswerGateway,
            TryToUseAnotherChance tryToUseAnotherChance,
            BattleAnotherChanceGateway goldAnotherChanceGateway,
            BattleModeShopPopupGateway battleModeShopPopupGateway,
            BattleAdsService battleAdsService,
            Metrics metrics,
            IObserver<NewQuestion> newQuestionEmitter,
            IObserver<int> startTimerEmitter,
            IObserver<Unit> timeUpEmitter,
            IObserver<int> gameSecondsLeftEmitter,
            IObserver<CurrentPlayerScores> currentPlayerScoresEmitter,
            IObservable<AnswerOrdinal> correctGuessReceiver,
            IObservable<IncorrectGuess> incorrectGuessReceiver,
            IObservable<Unit> timeUpReceiver,
            IObservable<Unit> skipReceiver,
            IObservable<Unit> powerUpUseFailedReceiver,
            LoaderView loader,
            IScheduler rxScheduler)
        {
            this.view = view;
            this.sendGuesses = sendGuesses;
            this.findQuestion = findQuestion;
            this.savePendingGuess = savePendingGuess;
            this.deletePendingGuess = deletePendingGuess;
            this.navigator = navigator;
            this.battleAnswerGateway = battleAnswerGateway;
            this.tryToUseAnotherChance = tryToUseAnotherChance;
            this.goldAnotherChanceGateway = goldAnotherChanceGateway;
            this.battleModeShopPopupGateway = battleModeShopPopupGateway;
            this.battleAdsService = battleAdsService;        
            this.metrics = metrics;

            this.newQuestionEmitter = newQuestionEmitter;
            this.startTimerEmitter = startTimerEmitter;
            this.gameSecondsLeftEmitter = gameSecondsLeftEmitter;
            this.timeUpEmitter = timeUpEmitter;
            this.currentPlayerScoresEmitter = currentPlayerScoresEmitter;

            this.correctGuessReceiver = correctGuessReceiver;
            this.incorrectGuessReceiver = incorrectGuessReceiver;
            this.timeUpReceiver = timeUpReceiver;
            this.skipReceiver = skipReceiver;
            this.powerUpUseFailedReceiver = powerUpUseFailedReceiver;

            this.loader = loader; 
            this.rxScheduler = rxScheduler;

            // ListenEvents is attached before Present, so the guess and time-up streams are
            // already subscribed when the first question is requested.
            view.OnStartAnswering += (_, __, ___) => ListenEvents();
            view.OnHide += StopListeningEvents;
            view.OnStartAnswering += Present;
        }

        private void ListenEvents()
        {
            correctGuessReceiver.Subscribe(CorrectGuess).AddTo(subscriptions);
            incorrectGuessReceiver.Subscribe(IncorrectGuess).AddTo(subscriptions);
            timeUpReceiver.Subscribe(_ => TimeUp()).AddTo(subscriptions);
            skipReceiver.Subscribe(_ => SkipQuestion()).AddTo(subscriptions);
            powerUpUseFailedReceiver.Subscribe(_ => mustPresentShop = true).AddTo(subscriptions);
        }

        private void Present(BattleGame game, BattleProgress progress, Category category)
        {
            currentGame = game;
            currentCategory = category;
            playerScore = progress.GetPlayerTeamScore(category);
            opponentScore = progress.GetOpponentTeamScore(category);
            playerChancesBeforeGuess = progress.GetCurrentPlayerChances();
            mustPresentShop = false;

            // Must be cleared before the first question, because the answered checks look up the
            // current question id in this list.
            answers.Clear();

            battleAnswerGateway.PublishStartAnswering();
            FindAndShowNewQuestion(category, true);
            EmitPlayerScores();
            BeginBattleTimer(game.SecondsLeft());
        }

        private void EmitPlayerScores()
        {
            currentPlayerScoresEmitter.OnNext(new CurrentPlayerScores(playerScore, opponentScore));
        }

        private void FindAndShowNewQuestion(Category category, bool allowPowerups = true)
        {
            // Each call adds a new subscription. The question is shown, which also restarts the
            // answer countdown, before it is saved as the pending guess; an absent result throws,
            // so the save step is not reached.
            findQuestion.Execute(category)
             .ShowLoading(loader)
             .Do(maybeQuestion => maybeQuestion
                .Do(question => ShowQuestion(question, allowPowerups))
                .DoWhenAbsent(ThrowNoQuestionsFoundError))
             .Select(maybeQuestion => maybeQuestion.Value)
             .SelectMany(question => SavePendingGuess(question))
             .Subscribe().AddTo(subscriptions);
        }

        private void ShowQuestion(Question battleQuestion, bool allowPowerups = true)
        {
            currentQuestion = battleQuestion;
            newQuestionEmitter.OnNext(allowPowerups ? 
                NewQuestion.WithPowerups(currentQuestion, GetGameMode()) 
                : NewQuestion.WithoutPowerups(currentQuestion, GetGameMode()));

            // Example: with 60 battle seconds left the countdown gets 20; with 12 left it gets 7,
            // because five seconds are taken off first.
            startTimerEmitter.OnNext(SecondsToAnswerQuestion());
        }

        private void BeginBattleTimer(int secondsLeft)
        {
            // The end moment is computed once from the wall clock, so the countdown does not
            // depend on frame rate.
            var startTime = DateTime.UtcNow;
            var endTime = startTime + TimeSpan.FromSeconds(secondsLeft);
            // Disposing the previous timer first keeps only one battle timer running.
            timerSubscription.Dispose();
            // Each frame publishes the remaining time minus 5, rounded up (7.2 seconds remaining
            // gives 3), so the published value reaches 0 five seconds before Abort fires. First
            // makes Abort run once, at the first frame where the remaining time is zero or less,
            // and then stops the polling.
            timerSubscription = Observable.EveryUpdate()
                .Select(_ => (float)(endTime-DateTime.UtcNow).TotalSeconds)
                .Do(remainingSeconds => { gameSecondsLeftEmitter.OnNext((int)Math.Ceiling((remainingSeconds-5))); })
                .Where(remainingSeconds => remainingSeconds <= 0)
                .First()
                .Subscribe(_ => Abort());
            subscriptions.Add(timerSubscription);
        }

        private void CorrectGuess(AnswerOrdinal guess)
        {
            playerScore++;
            battleAnswerGateway.PublishQuestionAnswered(true);
            AddAnswerToBattleAnswers(guess.ToIndex());
            EmitPlayerScores();
            // The next question comes after the post-guess wait, with power-ups still allowed.
            ExecuteAfterWait(SecondsToWaitAfterGuessing, () => { FindAndShowNewQuestion(currentCategory); });
        }

        private void IncorrectGuess(IncorrectGuess incorrectGuess)
        {
            battleAnswerGateway.PublishQuestionAnswered(false);
            AddAnswerToBattleAnswers(incorrectGuess.Guess.ToIndex());
            ExecuteAfterWait(SecondsToWaitAfterGuessing, EndStreak);
        }

        private void TimeUp()
        {
            // A question that already has a recorded answer, such as one just guessed, ignores a
            // later time-up.
            if (IsCurrentQuestionAlreadyAnswered())
                return;

            battleAnswerGateway.PublishQuestionAnswered(false);
            // -1 marks that no answer was chosen; its correctness flag is computed against the
            // correct answer's index like any other guess.
            AddAnswerToBattleAnswers(-1);
            ExecuteAfterWait(SecondsToWaitAfterGuessing, EndStreak);
        }

        private void SkipQuestion()
        {
            // Nothing is recorded for the skipped question, so it is neither counted nor sent.
            ExecuteAfterWait(SecondsToWaitAfterGuessing, () => { FindAndShowNewQuestion(currentCategory); });
        }

        private void EndStreak()
        {
            // Any pending shop popup is shown first, then the follow-up is chosen. Example: with
            // 30 battle seconds left, SecondsForBattleFinish is 25, which is greater than 20, so
            // the extra-chance popup appears; with 25 left it is 20, so the streak is lost
            // directly.
            Observable.ReturnUnit()
                .Do(_ => PresentShopIfNecessary())
                .SelectMany(_ =>
                    SecondsForBattleFinish() > SecondsToShowSecondChance
                        ? ShowAnotherChance()
                        : Lose())
                .Subscribe().AddTo(subscriptions);
        }

        private IObservable<Unit> ShowAnotherChance()
        {
            Func<int, bool> tryToUseAnotherChanceFunc =
                amountToPay => tryToUseAnotherChance.Execute(amountToPay, currentGame.BattleMatchMode);
            // The popup gets a function that tries to pay the given amount for the current match
            // mode, plus PresentShop for opening the shop from the popup; only a Used result
            // continues the streak, and any other result loses.
            return goldAnotherChanceGateway
                .ShowGoldAnotherChancePopup(GetAnotherChancePlacement(currentGame.BattleMatchMode), tryToUseAnotherChanceFunc, PresentShop)
                .SelectMany(result => result == BattleAnotherChanceResult.Used ? UseAnotherChance() : Lose());
        }

        private IObservable<Unit> UseAnotherChance()
        {
            // Dropping the recorded answer for the failed question keeps that wrong guess or
            // time-up out of the guesses that are sent later.
            RemoveAnswerFromBattleAnswers(currentQuestion.Id);
            FindAndShowNewQuestion(currentCategory);
            return Observable.ReturnUnit();
        }

        private IObservable<Unit> Lose()
        {
            // Steps run in order: send all recorded answers, hide the extra-chance popup, delete
            // the pending guess, show ads, and navigate back only once that chain completes.
            return sendGuesses.Execute(currentGame, currentCategory, answers)
                .ShowLoading(loader)
                .Do(_ => goldAnotherChanceGateway.HideGoldAnotherChancePopup())
                .SelectMany(_ => deletePendingGuess.Execute())
                .SelectMany(_ => ShowAds())
                .DoOnCompleted(ReturnToBoard);
        }

        private IObservable<Unit> ShowAds()
        {
            // Example: 3 chances at the start of the streak give 2 for the ad service.
            var remainingChances = playerChancesBeforeGuess - 1;
            return battleAdsService.Show(currentGame.BattleMatchMode, remainingChances, currentGame.ChancesByPlayer, currentGame.SecondsLeft());
        }

        private void Abort()
        {
            // Runs when the battle clock reaches zero. It returns early only when the current
            // question is already answered and no extra-chance popup is open; otherwise it raises
            // time-up and records the abort metric.
            if (IsCurrentQuestionAlreadyAnswered() &&
                !goldAnotherChanceGateway.IsGoldAnotherChanceShowing())
                return;

            timeUpEmitter.OnNext(Unit.Default);
            metrics.BattleQuestionAborted();
        }

        private void ReturnToBoard()
        {
            // Example: three correct answers followed by one wrong answer leave four entries, so 3
            // is passed.
            navigator.NavigateToBattle(currentGame, currentCategory, (answers.Count - 1));
        }

        private void PresentShopIfNecessary()
        {
            if (mustPresentShop)
                PresentShop();
        }

        private void PresentShop()
        {
            // Clearing the flag first makes a pending shop request show only once.
            mustPresentShop = false;
            battleModeShopPopupGateway.ShowShopPopup()
                .Subscribe().AddTo(subscriptions);
        }

        private bool IsCurrentQuestionAlreadyAnswered()
        {
            // Matches by question id over the whole list, not only the latest entry.
            return answers.Any(battleAnswer => battleAnswer.QuestionId == currentQuestion.Id);
        }

        private int SecondsForBattleFinish()
        {
            // Uses the same five-second offset as the published battle countdown.
            return currentGame.SecondsLeft() - 5;
        }

        private void AddAnswerToBattleAnswers(int answerIndex)
        {
            // This guard keeps one answer per question, so a time-up arriving after a guess adds
            // no second entry.
            if (IsCurrentQuestionAlreadyAnswered())
                return;

            answers.Add(new BattleAnswer(currentQuestion.Id, answerIndex, currentQuestion.CorrectAnswer.ToIndex() == answerIndex));
        }

        private void RemoveAnswerFromBattleAnswers(long questionId)
        {
            // Removes only the first match, and does nothing when no answer exists for that id.
            Maybe<BattleAnswer> battleAnswerToRemove = answers.FirstMaybe(item => item.QuestionId == questionId);
            battleAnswerToRemove.Do(a=> answers.Remove(a));
        }

        private int SecondsToAnswerQuestion()
        {
            return Mathf.Min(SecondsToAnswer, SecondsForBattleFinish());
        }

        private IObservable<Unit> SavePendingGuess(Question question)
        {
            return savePendingGuess.Execute(currentGame.Id, currentGame.BattleMatchMode, question.Category, question.Id);
        }

        private void StopListeningEvents()
        {
            subscriptions.Dispose();
        }

        private static Metrics.Placement GetAnotherChancePlacement(BattleMatchMode battleMatchMode)
        {
            var isFriendlyTeamDuel = BattleMatchMode.FRIENDLY_TEAM_DUEL == battleMatchMode;
            return isFriendlyTeamDuel ?
                Metrics.Placement.BattleFriendlyMode :
                Metrics.Placement.BattleMode;
        }

        private GameMode GetGameMode()
        {
            return currentGame.IsFriendlyTeamDuel() ? GameMode.BATTLE_FRIENDLY : GameMode.BATTLE;
        }

        private void ThrowNoQuestionsFoundError()
        {
            throw new Exception("Battle: No questions found");
        }

        private void ExecuteAfterWait(float seconds, Action action)
        {
            // The callback is tied to the shared disposer, so hiding the view during the wait
            // cancels the pending action.
            Wait(seconds).Subscribe(_ => action()).AddTo(subscriptions);
        }

        private IObservable<Unit> Wait(float seconds)
        {
            // With the immediate scheduler the wait is skipped and the action runs synchronously,
            // whatever the seconds argument is.
            if (rxScheduler == Scheduler.Immediate)
                return Observable.ReturnUnit();

            return Observable.Timer(TimeSpan.FromSeconds(seconds), rxScheduler).AsUnitObservable();
        }
    }
}
