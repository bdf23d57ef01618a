/*
 * Runs one battle-mode round for a category. Present resets the per-round state, hooks the view
 * and power-up widget events, fetches the first question and starts a countdown for the whole
 * battle. Each guess is scored against the question's correct answer and the power-ups used.
 * Correct and incorrect guesses are recorded in the answers list; a double-guess miss lets the
 * player retry instead. A correct answer flips to the next question, while a wrong answer, a
 * time-up or an abort ends the streak: a paid second chance is offered if enough time is left,
 * otherwise Lose sends the answers and returns to the board. Every Rx subscription goes into one
 * Disposer that Hide releases after unhooking the listeners, so each Present should be paired with
 * a Hide.
 */
namespace Garvotor.Sylania.BattleMode.Presentation
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UniRx;
    using Garvotor.Sylania.BattleMode.Core.Actions;
    using Garvotor.Sylania.BattleMode.Core.Actions.AntiCheat;
    using Garvotor.Sylania.BattleMode.Core.Domain;
    using Garvotor.Sylania.BattleMode.Core.Domain.Services;
    using Garvotor.Sylania.BattleMode.Presentation.Navigators;
    using Garvotor.Sylania.BattleMode.Shared;
    using Garvotor.Sylania.Questions.Core.Domain;
    using Garvotor.Sylania.QuestionDisplayOld.Presentation;
    using Garvotor.Sylania.QuestionDisplayOld.UnityDelivery;
    using Garvotor.Sylania.Shared.Core;
    using Garvotor.Sylania.Shared.Core.Domain;
    using Garvotor.Sylania.Shared.Infrastructure;
    using Garvotor.Utilities.Rx;
    using Garvotor.Collections;
    using Functional.Maybe;
    using Garvotor.Sylania.Loader.Presentation;
    using Garvotor.Sylania.Loader.UnityDelivery;
    using Garvotor.Sylania.Shared.Presentation;
    using Garvotor.Sylania.Shared.UnityDelivery.Widgets;
    using Garvotor.Sylania.Shared.Presentation.Widgets;
    using UnityEngine;
    using Question = Garvotor.Sylania.Questions.Core.Domain.Question;
    using GuessOutcome = Garvotor.Sylania.Questions.Core.Domain.GuessOutcome;

    public class OldQuestionPresenter : Hideable
    {
        /// <summary>
        /// EndStreak offers another chance only when the seconds left before finish exceed this.
        /// For example, 25 seconds goes to the popup, while 20 goes straight to Lose.
        /// </summary>
        const int SecondsToShowSecondChance = 20;
        /// <summary>
        /// Cap on the per-question clock; SecondsToAnswerQuestion takes the smaller of this and the
        /// seconds left before finish.
        /// </summary>
        const int MaxSecondsToAnswer = 20;

        /// <summary>
        /// Collects the subscriptions made during a round, including the battle timer, so Hide can
        /// dispose them together.
        /// </summary>
        readonly Disposer subscriptions = new Disposer();
        readonly QuestionView view;
        readonly BattleQuestionNavigator navigator;
        readonly BattleModeShopPopupGateway battleModeShopPopupGateway;
        readonly PowerUpsWidgetPresenterFactory powerUpsWidgetPresenterFactory;
        readonly TryToUseAnotherChance tryToUseAnotherChance;
        readonly BattleAnotherChanceGateway goldAnotherChanceGateway;
        readonly BattleAdsService battleAdsService;
        readonly SavePendingGuess savePendingGuess;
        readonly DeletePendingGuess deletePendingGuess;
        readonly Metrics metrics;
        readonly PowerUpsWidgetPresenter powerUpsWidgetPresenter;
        /// <summary>
        /// Built in the constructor around the injected use cases so that every fetch shows the
        /// loader.
        /// </summary>
        readonly Func<Category, IObservable<Maybe<Question>>> findQuestion;
        readonly Func<BattleGame, Category, List<BattleAnswer>, IObservable<BattleGame>> sendGuesses;
        readonly Func<AnswerOrdinal, Category, Maybe<BombedAnswers>> bombPowerUp;
        readonly Func<Category, bool> skipQuestionPowerUp;
        readonly Func<Category, bool> doubleGuessPowerUp;
        readonly IObserver<Exception> errorPublisher;
        /// <summary>
        /// The round's recorded answers, at most one per question id, with index -1 for a time-up
        /// or abort. Lose sends this list and ReturnToBoard uses its count.
        /// </summary>
        readonly List<BattleAnswer> answers = new List<BattleAnswer>();
        readonly BattleAnswerGateway battleAnswerGateway;

        BattleGame currentGame;
        /// <summary>
        /// Starts as an empty Disposer so the first BeginBattleTimer can dispose it without a null
        /// check.
        /// </summary>
        IDisposable timerSubscription = new Disposer();
        Question currentQuestion;
        Category currentCategory;
        int playerScore;
        int opponentScore;
        /// <summary>
        /// Set when a power-up fails for lack of currency; Lose then shows the shop before
        /// finishing.
        /// </summary>
        bool mustPresentShop;
        /// <summary>
        /// Player chances captured at Present; ShowAds passes one less than this value.
        /// </summary>
        int playerChancesBeforeGuess;
        QuestionState questionState;
        /// <summary>
        /// True while the double-guess animation is open. HandleGuessResult clears it once an
        /// outcome other than AnotherGuess arrives.
        /// </summary>
        bool hasUsedAnotherGuess;
        /// <summary>
        /// Guess counts keyed by question id. GetOutcome grants AnotherGuess only while the count
        /// is 0, and the map is emptied whenever a guess is persisted.
        /// </summary>
        Map<long, int> guessesPerQuestion = Map.Empty<long, int>();
        BattlePowerUpsGateway powerUpsGateway;
        
        
        public OldQuestionPresenter(QuestionView view, SendGuesses sendGuesses, LoaderView loader, FindQuestion findQuestion, BattleQuestionNavigator navigator, BattlePowerUpsGateway powerUpsGateway, BattleModeShopPopupGateway battleModeShopPopupGateway, PowerUpsWidgetPresenterFactory powerUpsWidgetPresenterFactory, TryToUseAnotherChance tryToUseAnotherChance, BattleAnotherChanceGateway goldAnotherChanceGateway, Metrics metrics, BattleAdsService battleAdsService, SavePendingGuess savePendingGuess, DeletePendingGuess deletePendingGuess, IObserver<Exception> errorPublisher, BattleAnswerGateway battleAnswerGateway)
        {
            this.view = view;
            this.navigator = navigator;
            this.battleModeShopPopupGateway = battleModeShopPopupGateway;
            this.powerUpsWidgetPresenterFactory = powerUpsWidgetPresenterFactory;
            this.tryToUseAnotherChance = tryToUseAnotherChance;
            this.goldAnotherChanceGateway = goldAnotherChanceGateway;
            this.metrics = metrics;
            this.battleAdsService = battleAdsService;
            this.savePendingGuess = savePendingGuess;
            this.findQuestion = category => findQuestion.Execute(category).ShowLoading(loader);
            this.sendGuesses = (prevBattle, category, theAnswers) => sendGuesses.Execute(prevBattle, category, theAnswers).ShowLoading(loader);
            this.powerUpsGateway = powerUpsGateway;
            bombPowerUp = powerUpsGateway.UseBomb;
            skipQuestionPowerUp = powerUpsGateway.UseSkipQuestion;
            doubleGuessPowerUp = powerUpsGateway.UseDoubleGuess;
            this.deletePendingGuess = deletePendingGuess;
            this.errorPublisher = errorPublisher;
            this.battleAnswerGateway = battleAnswerGateway;
            // The widget presenter is created once per presenter instance, so every Present
            // attaches its listeners to the same widget.
            powerUpsWidgetPresenter = CreatePowerUpsWidgetPresenter(view);
        }

        PowerUpsWidgetPresenter CreatePowerUpsWidgetPresenter(QuestionView questionView)
        {
            return powerUpsWidgetPresenterFactory.Create(questionView.GetPowerUpsWidgetView());
        }

        public void Present(BattleGame game, BattleProgress battleProgress, Category category)
        {
            currentGame = game;
            currentCategory = category;
            // Scores are per category and are shown again each time question data is filled.
            playerScore = battleProgress.GetPlayerTeamScore(category);
            opponentScore = battleProgress.GetOpponentTeamScore(category);
            playerChancesBeforeGuess = battleProgress.GetCurrentPlayerChances();
            // Clears the shop flag and the answers so nothing from a previous round is sent by
            // this round's Lose.
            mustPresentShop = false;
            answers.Clear();
            AddListeners();
            battleAnswerGateway.PublishStartAnswering();
            view.Show();
            view.HideCategory();
            view.EnableBattleModeAssets(false);
            FindInitialQuestion();
            // The countdown uses the game's SecondsLeft as read at Present time.
            BeginBattleTimer(game.SecondsLeft());
        }
        
        /// <summary>
        /// Fixes an end time from the UTC clock and recomputes the remaining seconds every frame.
        /// The display shows five seconds less, the same margin SecondsForBattleFinish subtracts.
        /// Abort fires on the first frame at or below zero, and First then completes the stream.
        /// With 60 seconds left, the display starts at 55 and Abort runs after 60 real seconds.
        /// </summary>
        void BeginBattleTimer(int secondsLeft)
        {
            var startTime = DateTime.UtcNow;
            var endTime = startTime + TimeSpan.FromSeconds(secondsLeft);

            // Disposes any earlier timer so repeated Present calls do not leave two countdowns
            // that both call Abort.
            timerSubscription.Dispose();
            timerSubscription = Observable
                .EveryUpdate()
                .Select(_ => (float) (endTime - DateTime.UtcNow).TotalSeconds)
                .Do(remainingSeconds => view.ShowBattleTimer(remainingSeconds - 5))
                .Where(remainingSeconds => remainingSeconds <= 0)
                .First()
                .Subscribe(_ => Abort());
            subscriptions.Add(timerSubscription);
        }

        void FindInitialQuestion()
        {
            // ShowInitialQuestion runs for a found question and an absent one throws. Where then
            // drops absent results, so SavePendingGuess runs only for a real question, and
            // PublishError forwards stream errors to errorPublisher.
            var subscription = findQuestion(currentCategory)
                .Do(maybeQuestion => maybeQuestion
                        .Do(ShowInitialQuestion)
                        .DoWhenAbsent(ThrowNoQuestionsFoundError)
                )
                .Where(maybeQuestion => maybeQuestion.HasValue)
                .Select(maybeQuestion => maybeQuestion.Value)
                .SelectMany(question => SavePendingGuess(question))
                .PublishError(errorPublisher)
                .Subscribe();

            subscriptions.Add(subscription);
        }

        /// <summary>
        /// Unlike ShowNextQuestion, this shows the question without a flip and turns the battle
        /// assets back on, since Present disabled them.
        /// </summary>
        void ShowInitialQuestion(Question battleQuestion)
        {
            view.EnableBattleModeAssets(true);
            currentQuestion = battleQuestion;
            questionState = QuestionState.Default();
            view.ShowInitialQuestion();
            FillQuestionData();
        }

        void ShowNextQuestion(Question question, bool skipQuestionUsed = false)
        {
            // currentQuestion and the answer state switch immediately, but the data is only filled
            // and the pending guess saved after the flip animation emits.
            currentQuestion = question;
            questionState = QuestionState.Default();

            var subscription = view.ShowWithFlip(skipQuestionUsed)
                .Do(_ => FillQuestionData(skipQuestionUsed))
                .SelectMany(_ => SavePendingGuess(currentQuestion))
                .Subscribe();

            subscriptions.Add(subscription);
        }

        /// <summary>
        /// Records the question as pending for this game; Lose deletes it through
        /// deletePendingGuess.
        /// </summary>
        IObservable<Unit>  SavePendingGuess(Question question)
        {
            return savePendingGuess.Execute(currentGame.Id, currentGame.BattleMatchMode, question.Category, question.Id);
        }

        void FillQuestionData(bool skipQuestionUsed = false)
        {
            // A question reached through skip gets every power-up inactive instead of a fresh
            // widget presentation.
            if (skipQuestionUsed)
            {
                powerUpsWidgetPresenter.DisablePowerUps(PowerUpWidget.State.Inactive, PowerUpWidget.State.Inactive, PowerUpWidget.State.Inactive);
            }
            else
            {
                PresentPowerUps();
            }

            view.FillQuestionData(currentQuestion, SecondsToAnswerQuestion(), GetGameMode());
            view.ShowBattleScore(playerScore, opponentScore);
        }

        int SecondsToAnswerQuestion()
        {
            // For example, 100 seconds left gives min(20, 95) = 20, and 12 seconds left gives
            // min(20, 7) = 7.
            return Mathf.Min(MaxSecondsToAnswer, SecondsForBattleFinish());
        }

        int SecondsForBattleFinish()
        {
            // Keeps a five-second margin before the game's own remaining time, so the result can
            // be zero or negative near the end.
            return currentGame.SecondsLeft() - 5;
        }

        void Guess(AnswerOrdinal answer)
        {
            // Correctness is published before anything else, and all power-ups are disabled so
            // none can be used while the guess resolves.
            battleAnswerGateway.PublishQuestionAnswered(currentQuestion.IsCorrect(answer));
            powerUpsWidgetPresenter.DisablePowerUps(PowerUpWidget.State.Inactive, PowerUpWidget.State.Inactive, PowerUpWidget.State.Inactive);

            // The outcome is computed before the count below is incremented, so the first miss
            // still sees a count of 0.
            var guessOutcome = GetOutcome(currentQuestion, answer, powerUpsGateway.GetUsedPowerUps());
            var guessCount = GetGuessCountForQuestion(currentQuestion.Id);
            // Counts this guess before outcome handling; a second-chance result leaves the count
            // at 1, so the next miss on the same question is Incorrect rather than another
            // AnotherGuess.
            guessesPerQuestion.Put(currentQuestion.Id, guessCount + 1);

	        // Only Correct and Incorrect outcomes are persisted: the answer is recorded, used
	        // power-ups and guess counts are cleared, and the clock stops. AnotherGuess leaves the
	        // clock running for the retry.
	        if(HasToPersistTheGuess(guessOutcome))
	        {
                AddAnswerToBattleAnswers(answer.ToIndex());
                ResetHelps();
                guessesPerQuestion = Map.Empty<long, int>();
                StopQuestionTime();
            }

            HandleGuessResult(answer, guessOutcome);
        }

        bool CloseDoubleGuessAnimation(GuessOutcome outcome)
        {
            // Closes the animation on any final outcome after a double guess, but keeps it open
            // during the retry.
            return hasUsedAnotherGuess && outcome != GuessOutcome.AnotherGuess;
        }

        void ResetHelps()
        {
	        powerUpsGateway.ClearUsedPowerUps();
        }

        void HandleGuessResult(AnswerOrdinal answer, GuessOutcome guessOutcome)
        {
            if (guessOutcome == GuessOutcome.Correct)
            {
                ShowCorrectFeedbackAndShowNextQuestion(answer);
            }
            else if (guessOutcome == GuessOutcome.Incorrect)
            {
                ShowIncorrectFeedbackAndEndStreak(answer);
            }
            else if (guessOutcome == GuessOutcome.AnotherGuess)
            {
                RetryAnswer(answer, view);
            }

            // Runs after the branch above so the retry path keeps the animation visible.
            if (CloseDoubleGuessAnimation(guessOutcome))
            {
                view.CloseAndResetDoubleGuessAnimation();
                hasUsedAnotherGuess = false;
            }
        }

        static bool HasToPersistTheGuess(GuessOutcome outcome)
        {
            return outcome != GuessOutcome.AnotherGuess;
        }

        /// <summary>
        /// A correct choice always wins. Otherwise, with DoubleGuess used, the first miss (count 0)
        /// gives AnotherGuess and the second (count 1) gives Incorrect.
        /// </summary>
        GuessOutcome GetOutcome(Question question, AnswerOrdinal choosenOption, List<BattlePowerUp> powerUps)
        {
            if (question.CorrectAnswer == choosenOption)
                return GuessOutcome.Correct;
            
            if (powerUps.Contains(BattlePowerUp.DoubleGuess) && GetGuessCountForQuestion(question.Id) == 0)
                return GuessOutcome.AnotherGuess;

            return GuessOutcome.Incorrect;
        }

        int GetGuessCountForQuestion(long questionId)
        {
            return guessesPerQuestion.Get(questionId).OrElse(0);
        }

        bool IsCurrentQuestionAlreadyAnswered ()
        {
            return answers.Any(battleAnswer => battleAnswer.QuestionId == currentQuestion.Id);
        }

        void AddAnswerToBattleAnswers(int answerIndex)
        {
            // Keeps the first recorded answer for a question, so a later time-up or abort on an
            // answered question adds nothing.
            if (IsCurrentQuestionAlreadyAnswered())
                return;

            answers.Add(new BattleAnswer(currentQuestion.Id, answerIndex, currentQuestion.CorrectAnswer.ToIndex() == answerIndex));
        }

        /// <summary>
        /// Removes only the first match. UseAnotherChance calls it so the lost answer is dropped
        /// before play continues.
        /// </summary>
        void RemoveAnswerFromBattleAnswers(long questionId)
        {
            answers.FirstMaybe(item => item.QuestionId == questionId)
                .Do(a => answers.Remove(a));
        }

        void ShowCorrectFeedbackAndShowNextQuestion(AnswerOrdinal answer)
        {
            // The score rises at once. Zip then waits for both the feedback animation and the next
            // question fetch before flipping to it.
            playerScore++;
            var subscription = view
                .ShowCorrectFeedback(answer)
                .Zip(findQuestion(currentCategory), (_, question) => question)
                .Do(maybeQuestion => maybeQuestion
                    .Do(question => ShowNextQuestion(question))
                    .DoWhenAbsent(ThrowNoQuestionsFoundError)
                )
                .PublishError(errorPublisher)
                .Subscribe();
            subscriptions.Add(subscription);
        }

        void ShowIncorrectFeedbackAndEndStreak(AnswerOrdinal answer)
        {
            var feedbackToShow = view.ShowIncorrectFeedback(currentQuestion.CorrectAnswer, answer);
            EndStreak(feedbackToShow);
        }

        void TimeUp()
        {
            // Ignored when the question already has a recorded answer, such as when the clock runs
            // out during feedback.
            if (IsCurrentQuestionAlreadyAnswered())
                return;
            
            AddAnswerToBattleAnswers(-1);
            var feedbackToShow = view.ShowTimeUpFeedback();
            EndStreak(feedbackToShow);
        }

        void Abort()
        {
            // Skipped for an answered question unless the gold another-chance popup is open. In
            // that case the streak is ended again, and the -1 answer is dropped as a duplicate.
            if (IsCurrentQuestionAlreadyAnswered() && !goldAnotherChanceGateway.IsGoldAnotherChanceShowing())
                return;
            
            metrics.BattleQuestionAborted();
            StopQuestionTime();
            
            AddAnswerToBattleAnswers(-1);
            EndStreak(view.ShowTimeUpFeedback());
        }

        /// <summary>
        /// After the feedback finishes, picks the popup or Lose by the time left. For example,
        /// SecondsLeft 30 gives 25 &gt; 20, which shows the popup.
        /// </summary>
        void EndStreak(IObservable<Unit> feedbackToShow)
        {
            var subscription = feedbackToShow
                .SelectMany(_ => SecondsForBattleFinish() > SecondsToShowSecondChance
                    ? ShowAnotherChance()
                    : Lose()
                )
                .Subscribe();
            subscriptions.Add(subscription);
        }

        IObservable<Unit> ShowAnotherChance()
        {
            // Gives the popup a payment function for this match mode and a callback that opens the
            // shop. A Used result continues the round; any other result loses.
            Func<int, bool> tryToUseAnotherChanceFunc = amountToPay => tryToUseAnotherChance.Execute(amountToPay, currentGame.BattleMatchMode);
            return goldAnotherChanceGateway.ShowGoldAnotherChancePopup(GetAnotherChancePlacement(currentGame.BattleMatchMode), tryToUseAnotherChanceFunc, () => PresentShop().Subscribe(), false)
                .SelectMany(result => result == BattleAnotherChanceResult.Used
                    ? UseAnotherChance()
                    : Lose());
        }

        IObservable<Unit> UseAnotherChance()
        {
            // Drops the failed question's answer so the streak continues, then loads a fresh
            // question from the same category.
            RemoveAnswerFromBattleAnswers(currentQuestion.Id);

            return findQuestion(currentCategory)
                .Do(maybeQuestion => maybeQuestion
                    .Do(question => ShowNextQuestion(question))
                    .DoWhenAbsent(ThrowNoQuestionsFoundError)
                )
                .PublishError(errorPublisher)
                .AsUnitObservable();
        }

        IObservable<Unit> Lose()
        {
            // Steps run in order: send the answers, show the shop if flagged, hide the popup,
            // delete the pending guess, then show ads. The timer is hidden and navigation happens
            // only when the chain completes, not on an error.
            return sendGuesses(currentGame, currentCategory, answers)
                .SelectMany(_ => PresentShopIfNecessary())
                .Do(_ => goldAnotherChanceGateway.HideGoldAnotherChancePopup())
                .SelectMany(_=> deletePendingGuess.Execute())
                .SelectMany(_ => ShowAds())
                .DoOnCompleted(view.HideBattleTimer)
                .DoOnCompleted(ReturnToBoard);
        }

        IObservable<Unit> ShowAds()
        {
            // Passes the chances as they stand after this loss.
            var remainingPlayerChances = playerChancesBeforeGuess - 1;
            return battleAdsService.Show(currentGame.BattleMatchMode, remainingPlayerChances, currentGame.ChancesByPlayer,
                currentGame.SecondsLeft());
        }

        void ReturnToBoard()
        {
            // For example, three recorded answers pass 2.
            navigator.NavigateToBattle(currentGame, currentCategory, answers.Count - 1);
        }
        
        /// <summary>
        /// Stopping the clock and disabling the buttons blocks further guesses and time-ups for
        /// this question.
        /// </summary>
        void StopQuestionTime()
        {
            view.StopClock();
            view.SetButtonsInteractable(false);
        }

        void TryToUseBomb()
        {
            // The gateway returns a Maybe. When present, the chosen answers are bombed, the widget
            // is refreshed and then every power-up is made inactive; when absent, the player lacks
            // gold.
            bombPowerUp(currentQuestion.CorrectAnswer, currentQuestion.Category)
                .Do(view.BombAnswers)
                .Do(_ => RefreshPowerUps())
                .Do(_ =>
                {
                    powerUpsWidgetPresenter.DisablePowerUps(PowerUpWidget.State.Inactive, PowerUpWidget.State.Inactive,
                        PowerUpWidget.State.Inactive);
                })
                .DoWhenAbsent(HandleNotEnoughCurrency);
        }

        void PresentPowerUps()
        {
            powerUpsWidgetPresenter.Present();
        }

        void RefreshPowerUps()
        {
            powerUpsWidgetPresenter.Refresh(questionState.PowerUps);
        }

        void HandleNotEnoughCurrency()
        {
            view.ShowNotEnoughGold();
            // Defers the shop until Lose, through PresentShopIfNecessary.
            mustPresentShop = true;
        }

        IObservable<Unit> PresentShopIfNecessary()
        {
            if (mustPresentShop)
                return PresentShop();
            return Observable.ReturnUnit();
        }

        IObservable<Unit> PresentShop()
        {
            // Clears the flag first so the shop is shown only once per request.
            mustPresentShop = false;
            return battleModeShopPopupGateway.ShowShopPopup();
        }

        public void Hide()
        {
            view.Hide();
            view.EnableBattleModeAssets(false);
            powerUpsWidgetPresenter.Hide();
            RemoveListeners();
            // Also disposes the battle timer, because BeginBattleTimer added it to this Disposer.
            subscriptions.Dispose();
        }

        public Type GetViewType()
        {
            return typeof(UnityQuestionView);
        }

        void AddListeners()
        {
            view.OnGuess += Guess;
            view.OnTimeUp += TimeUp;
            powerUpsWidgetPresenter.OnBombPowerUp += TryToUseBomb;
            powerUpsWidgetPresenter.OnSkipPowerUp += TryToUseSkipPowerUp;
            powerUpsWidgetPresenter.OnDoubleGuessPowerUp += UseDoubleGuessPowerUp;
        }

        void RemoveListeners()
        {
            view.OnGuess -= Guess;
            view.OnTimeUp -= TimeUp;
            powerUpsWidgetPresenter.OnBombPowerUp -= TryToUseBomb;
            powerUpsWidgetPresenter.OnSkipPowerUp -= TryToUseSkipPowerUp;
            powerUpsWidgetPresenter.OnDoubleGuessPowerUp -= UseDoubleGuessPowerUp;
        }

        void TryToUseSkipPowerUp()
        {
            // Power-ups are disabled before spending, so they stay inactive whether or not the
            // skip succeeds.
            powerUpsWidgetPresenter.DisablePowerUps(PowerUpWidget.State.Inactive, PowerUpWidget.State.Inactive, PowerUpWidget.State.Inactive);

            var result = skipQuestionPowerUp(currentQuestion.Category);
            if (result)
            {
                // On success the clock stops and the next question is shown with the skip flag,
                // which keeps its power-ups inactive.
                StopQuestionTime();
                findQuestion(currentCategory)
                    .Subscribe(maybeQuestion => maybeQuestion
                        .Do(question => ShowNextQuestion(question, true))
                    );
            }
            else
            {
                HandleNotEnoughCurrency();
            }
        }

        void UseDoubleGuessPowerUp()
        {
            // Returns false when the player cannot pay, which then sets the shop flag.
            var result = doubleGuessPowerUp(currentQuestion.Category);
            if (result)
            {
                view.ShowDoubleGuessAnimation();
                // Updates the answer state, then sets the flag so HandleGuessResult closes the
                // animation on the final outcome.
                questionState.DoubleGuess();
                view.SetAnswersStates(questionState.Answers);
                RefreshPowerUps();
                hasUsedAnotherGuess = true;
            }
            else
            {
                HandleNotEnoughCurrency();
            }
        }

        /// <summary>
        /// Marks the wrong choice in the question state. The answer states and widget refresh are
        /// applied when the feedback is subscribed, and the question clock keeps running.
        /// </summary>
        void RetryAnswer(AnswerOrdinal playerGuess, QuestionView questionView)
        {
            questionState.MarkIncorrectAnswer(playerGuess);
            var subscription = questionView.ShowAnotherGuessFeedback()
                .DoOnSubscribe(()=> {
                    questionView.SetAnswersStates(questionState.Answers);
                    RefreshPowerUps();
                })
                .SubscribeToCompletion (() =>  { });
            subscriptions.Add(subscription);
        }
        
        static Metrics.Placement GetAnotherChancePlacement(BattleMatchMode battleMatchMode)
        {
            // Only FRIENDLY_TEAM_DUEL maps to the friendly placement; every other mode uses
            // BattleMode.
            var isFriendlyTeamDuel = BattleMatchMode.FRIENDLY_TEAM_DUEL == battleMatchMode;
            return isFriendlyTeamDuel ? Metrics.Placement.BattleFriendlyMode : Metrics.Placement.BattleMode;
        }

        GameMode GetGameMode()
        {
            // Passed to FillQuestionData for the question view.
            return currentGame.IsFriendlyTeamDuel() ? GameMode.BATTLE_FRIENDLY : GameMode.BATTLE;
        }

        void ThrowNoQuestionsFoundError()
        {
            // Thrown inside the Do callbacks when a category returns no question.
            throw new Exception("Battle: No questions found");
        }
    }
}
