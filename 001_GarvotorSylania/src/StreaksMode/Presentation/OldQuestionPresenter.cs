/*
 * Runs one streaks-mode quiz session on a question view: it shows each question with a 20-second
 * clock and routes guesses, time-outs and power-up taps to injected game actions. Each feedback
 * animation and follow-up chain is an Rx subscription kept in one shared Disposer, which is
 * disposed when a guess or time-up starts and on Hide, so older chains stop. A correct answer
 * moves to the next question until the streak reaches the goal, then sends the guesses and
 * navigates back to the main screen. A wrong answer or time-up offers another chance, and
 * declining it ends the streak. Present wires the listeners and Hide removes them.
 */
using System;
using System.Linq;
using Garvotor.Sylania.Ads.Core.Services;
using Garvotor.Sylania.Inventory.Presentation;
using Garvotor.Sylania.Loader.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.QuestionDisplayOld.Presentation;
using Garvotor.Sylania.QuestionDisplayOld.UnityDelivery;
using Garvotor.Sylania.Questions.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Widgets;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets;
using Garvotor.Sylania.Shop.Presentation;
using Garvotor.Sylania.StreaksMode.Core;
using Garvotor.Sylania.StreaksMode.Core.Actions;
using Garvotor.Sylania.StreaksMode.Core.Domain;
using Garvotor.Sylania.StreaksMode.Presentation.Navigation;
using Garvotor.Sylania.StreaksMode.Shared;
using Garvotor.Utilities.Rx;
using Functional.Maybe;
using UniRx;
using Question = Garvotor.Sylania.Questions.Core.Domain.Question;

namespace Garvotor.Sylania.StreaksMode.Presentation
{
    public class OldQuestionPresenter : Hideable
    {
        /// <summary>
        /// Lets derived types be built without dependencies; every field keeps its default value.
        /// </summary>
        protected OldQuestionPresenter(){}

        /// <summary>
        /// Passed to the view as the clock length for every question filled in.
        /// </summary>
        private const int SecondsToAnswer = 20;

        private readonly StreaksAnotherChanceGateway anotherChanceGateway;
        private readonly CyclicInterstitialStrategy cyclicInterstitialStrategy;
        private readonly Func<int> getBombCost;
        private readonly Func<int> getCurrentGoal;
        private readonly Func<Maybe<Question>> getCurrentQuestion;
        private readonly Func<int> getCurrentStreak;
        private readonly Func<AnswerOrdinal, GuessResult> guess;
        private readonly InterstitialService interstitialService;
        private readonly StreaksInventoryGateway inventoryGateway;
        private readonly Metrics metrics;
        private readonly StreaksModeMainNavigator navigator;
        private readonly OutOfLivesPresenter outOfLivesPresenter;
        private readonly StreaksPowerUpsGateway powerUpsGateway;
        private readonly PowerUpsWidgetPresenter powerUpsWidgetPresenter;
        private readonly PowerUpsWidgetPresenterFactory powerUpsWidgetPresenterFactory;
        private readonly Func<IObservable<StageState>> sendGuesses;
        private readonly StreaksModeShopPopupGateway shopPopupGateway;
        private readonly ShopPopupPresenter shopPopupPresenter;
        private readonly Func<Category, bool> skipQuestion;
        private readonly Disposer subscriptions;
        private readonly Action timeUp;
        private readonly QuestionView view;
        /// <summary>
        /// Replaced by the updated challenge in SetChallenge after guesses are sent on a loss, so
        /// later metrics and the try-again modal use the server's version.
        /// </summary>
        private Challenge challenge;
        /// <summary>
        /// Set when a double guess succeeds and cleared once a guess result other than
        /// another-guess arrives, so the double-guess animation stays open across the retry.
        /// </summary>
        private bool hasUsedAnotherGuess;

        /// <summary>
        /// Reset to a no-op in Present and swapped for ShowShopPopup when a purchase fails; invoked
        /// after the try-again modal opens.
        /// </summary>
        public Action OnGameLost;
        /// <summary>
        /// Rebuilt for every question in FillQuestionData; it holds the answer states (incorrect,
        /// bombed) and the power-up states shown in the widget.
        /// </summary>
        private QuestionState questionState;

        public OldQuestionPresenter(QuestionView view,
            SendGuesses sendGuessesAction,
            Guess guessAction,
            TimeUp timeUpAction,
            GetCurrentQuestion getCurrentQuestionAction,
            GetCurrentStreak getCurrentStreakAction,
            GetCurrentGoal getCurrentGoalAction,
            StreaksSkipQuestionPowerUp skipQuestionPowerUp,
            StreaksPowerUpsGateway powerUpsGateway,
            StreaksModeShopPopupGateway shopPopupGateway,
            StreaksInventoryGateway inventoryGateway,
            PowerUpsWidgetPresenterFactory powerUpsWidgetPresenterFactory,
            CyclicInterstitialStrategy cyclicInterstitialStrategy,
            InterstitialService interstitialService,
            OutOfLivesPresenter outOfLivesPresenter,
            StreaksAnotherChanceGateway anotherChanceGateway,
            StreaksModeMainNavigator navigator,
            Metrics metrics,
            LoaderView loader)
        {
            guess = guessAction.Execute;
            timeUp = timeUpAction.Execute;
            // The loader view is attached to every send through ShowLoading, so all three send
            // paths (more questions, loss, victory) share it.
            sendGuesses = () => sendGuessesAction.Execute().ShowLoading(loader);
            getCurrentStreak = getCurrentStreakAction.Execute;
            getCurrentGoal = getCurrentGoalAction.Execute;
            getCurrentQuestion = getCurrentQuestionAction.Execute;
            skipQuestion = skipQuestionPowerUp.Execute;

            this.view = view;
            this.powerUpsGateway = powerUpsGateway;
            this.shopPopupGateway = shopPopupGateway;
            this.inventoryGateway = inventoryGateway;
            this.outOfLivesPresenter = outOfLivesPresenter;
            this.cyclicInterstitialStrategy = cyclicInterstitialStrategy;
            this.interstitialService = interstitialService;
            this.powerUpsWidgetPresenterFactory = powerUpsWidgetPresenterFactory;
            this.metrics = metrics;
            this.anotherChanceGateway = anotherChanceGateway;
            this.navigator = navigator;
            subscriptions = Disposer.Create();
            // Built once, so AddListeners and RemoveListeners always attach to and detach from the
            // same widget presenter instance.
            powerUpsWidgetPresenter = CreatePowerUpsWidgetPresenter(view);
        }

        /// <summary>
        /// Declared with new, so a call made through a Hideable reference runs the base Hide, not
        /// this one.
        /// </summary>
        public new void Hide()
        {
            view.Hide();
            powerUpsWidgetPresenter.Hide();
            subscriptions.Dispose();
            view.DisposeSubscriptions();
            RemoveListeners();
        }

        public Type GetViewType()
        {
            return typeof(UnityQuestionView);
        }

        private PowerUpsWidgetPresenter CreatePowerUpsWidgetPresenter(QuestionView questionView)
        {
            return powerUpsWidgetPresenterFactory.Create(questionView.GetPowerUpsWidgetView());
        }

        public virtual void Present(Challenge theChallenge)
        {
            // The another-chance gateway is prepared and OnGameLost reset before anything shows.
            // If there is no current question, nothing is filled in, but the listeners are still
            // added.
            anotherChanceGateway.Prepare();
            challenge = theChallenge;
            OnGameLost = () => { };
            cyclicInterstitialStrategy.Start(5);
            getCurrentQuestion.Invoke()
                .Do(ShowFirstQuestion);
            AddListeners();
        }

        private void ShowFirstQuestion(Question question)
        {
            view.ShowInitialQuestion();
            FillQuestionData(question);
        }

        /// <summary>
        /// After a skip, all three power-ups are set inactive for the new question instead of being
        /// presented again.
        /// </summary>
        private void FillQuestionData(Question question, bool useSkipQuestion = false)
        {
            questionState = QuestionState.Default();
            view.FillQuestionData(question, SecondsToAnswer, GameMode.STREAKS);
            view.ShowStreakProgress(getCurrentStreak.Invoke(),
                getCurrentGoal.Invoke());

            if (useSkipQuestion)
            {
                powerUpsWidgetPresenter.DisablePowerUps(
                    PowerUpWidget.State.Inactive,
                    PowerUpWidget.State.Inactive,
                    PowerUpWidget.State.Inactive);
            }
            else
            {
                PresentPowerUps();
            }
            
        }

        /// <summary>
        /// Pending chains are disposed and the buttons disabled before the guess is evaluated, so a
        /// second tap cannot start another guess while feedback plays.
        /// </summary>
        private void Guess(AnswerOrdinal playerGuess)
        {
            subscriptions.Dispose();
            DisableInteraction();
            var guessResult = guess.Invoke(playerGuess);
            HandleGuessResult(playerGuess, guessResult);
        }

        /// <summary>
        /// Picks a branch from the result flags, then checks the double-guess animation. Example:
        /// after a double guess, a first wrong pick returns IsAnotherGuess and the animation stays
        /// open; the next pick, right or wrong, closes it and clears hasUsedAnotherGuess.
        /// </summary>
        private void HandleGuessResult(AnswerOrdinal playerGuess,
            GuessResult guessResult)
        {
            IDisposable behaviourSubscription = null;
            if (guessResult.IsCorrect)
            {
                behaviourSubscription = HandleCorrectGuess(guessResult);
            }else if (guessResult.IsIncorrect)
            {
                behaviourSubscription = HandleIncorrectGuess(playerGuess, guessResult);
            }else if (guessResult.IsAnotherGuess)
            {
                behaviourSubscription = RetryAnswer(playerGuess);
            }

            if (ShouldCloseDoubleGuessAnimation(guessResult))
            {
                view.CloseAndResetDoubleGuessAnimation();
                hasUsedAnotherGuess = false;
            }

            subscriptions.Add(behaviourSubscription);
        }

        private bool ShouldCloseDoubleGuessAnimation(GuessResult guessResult)
        {
            return hasUsedAnotherGuess && !guessResult.IsAnotherGuess;
        }

        /// <summary>
        /// The clock stops before the feedback plays. The next step runs when the feedback emits.
        /// </summary>
        private IDisposable HandleCorrectGuess(GuessResult result)
        {
            view.StopClock();
            return view.ShowCorrectFeedback(result.CorrectAnswer)
                .Subscribe(_ => OnRightQuestionAnswered());
        }

        /// <summary>
        /// After the incorrect feedback emits, the flow moves on to the another-chance offer rather
        /// than ending the streak straight away.
        /// </summary>
        private IDisposable HandleIncorrectGuess(AnswerOrdinal playerGuess,
            GuessResult result)
        {
            view.StopClock();
            return view.ShowIncorrectFeedback(result.CorrectAnswer, playerGuess)
                .Subscribe(_ => ShowAnotherChanceIfAvailable());
        }

        /// <summary>
        /// Marks the picked answer as incorrect in the question state. Answer states and power-ups
        /// are refreshed when the feedback is subscribed; its completion does nothing further.
        /// </summary>
        private IDisposable RetryAnswer(AnswerOrdinal playerGuess)
        {
            questionState.MarkIncorrectAnswer(playerGuess);
            return view.ShowAnotherGuessFeedback()
                .DoOnSubscribe(() =>
                {
                    view.SetAnswersStates(questionState.Answers);
                    RefreshPowerUps();
                })
                .SubscribeToCompletion(() => { });
        }
        
        /// <summary>
        /// Follows the same order as Guess: dispose, disable, report to the game action, then play
        /// feedback and offer another chance.
        /// </summary>
        private void TimeUp()
        {
            subscriptions.Dispose();
            DisableInteraction();
            timeUp.Invoke();
            var behaviourSubscription = view.ShowTimeUpFeedback()
                .Subscribe(_ => ShowAnotherChanceIfAvailable());
            subscriptions.Add(behaviourSubscription);
        }

        private void ShowAnotherChanceIfAvailable()
        {
            // The gateway gets the current stage and streak. Its result decides between continuing
            // and losing the streak.
            anotherChanceGateway.PresentAnotherChance(challenge.CurrentStage, getCurrentStreak.Invoke())
                .Do(HandleAnotherChanceResult)
                .Subscribe()
                .AddTo(subscriptions);
        }

        private void HandleAnotherChanceResult(bool success)
        {
            if (success)
            {
                // Clears the offer chain before continuing; ContinueToNextQuestion then adds its
                // own subscription to the same Disposer.
                subscriptions.Dispose();
                ContinueToNextQuestion();
            }
            else
            {
                OnStreakLost();
            }
        }

        /// <summary>
        /// Waits for the interstitial strategy to advance before reading the current question. If
        /// no question is left, guesses are sent to fetch more, and the resulting stage state
        /// decides whether to continue.
        /// </summary>
        public virtual void ContinueToNextQuestion(bool skipQuestionUsed = false)
        {
            cyclicInterstitialStrategy.Advance()
                .Do(_ => getCurrentQuestion.Invoke()
                    .Do(question => ShowAnotherQuestion(question, skipQuestionUsed))
                    .DoWhenAbsent(RetrieveMoreQuestions))
                .Subscribe()
                .AddTo(subscriptions);
        }

        private void ShowAnotherQuestion(Question question, bool skipQuestionUsed = false)
        {
            // Question data is filled in only after the flip emits, so the new question appears
            // mid-animation. The skip flag goes to both the flip and the power-up handling.
            view.ShowWithFlip(skipQuestionUsed)
                .Do(_ => FillQuestionData(question, skipQuestionUsed))
                .Subscribe()
                .AddTo(subscriptions);
        }

        private void RetrieveMoreQuestions()
        {
            sendGuesses()
                .Do(ProcessStageState)
                .Subscribe()
                .AddTo(subscriptions);
        }

        private void ProcessStageState(StageState stageState)
        {
            // A stage still in progress loops back to ContinueToNextQuestion, which reads the
            // newly available question.
            if (stageState.IsInProgress)
            {
                ContinueToNextQuestion();
            }
            else
            {
                OnStreakLost();
            }
        }

        /// <summary>
        /// Steps run in order after the send returns: store the updated challenge, send end
        /// metrics, remove a life, show the interstitial, then open the try-again modal. The modal
        /// waits for the interstitial observable.
        /// </summary>
        public void OnStreakLost()
        {
            anotherChanceGateway.Reset();
            sendGuesses()
                .Do(SetChallenge)
                .Do(_ => SendEndMetrics())
                .Do(_ => LoseOneLife())
                .SelectMany(_ => interstitialService.Show())
                .Do(_ => ShowTryAgainPopup())
                .Subscribe()
                .AddTo(subscriptions);
        }

        private void LoseOneLife()
        {
            // When the lives left are no longer enough, the out-of-lives video reward is prepared
            // before the try-again modal opens.
            inventoryGateway.LoseOneLife();
            if (!inventoryGateway.HasEnoughLives())
            {
                outOfLivesPresenter.PrepareVideoReward();
            }
        }

        /// <summary>
        /// Reads the reward of the stage before CurrentStage. For example, CurrentStage 3 reads
        /// Stages[2].Reward.
        /// </summary>
        private void AddCrownsReward(Challenge challenge)
        {
            var reward = challenge.Stages[challenge.CurrentStage - 1].Reward;
            inventoryGateway.AddCrowns(reward);
        }

        private void GoBackToMain(Challenge challenge)
        {
            navigator.GoBackToMainAfterLosing(challenge);
        }

        private void AdvanceStageInMain(Challenge challenge)
        {
            navigator.GoBackToMainAndAdvanceStage(challenge);
        }

        private void SendStageCompletedMetrics(Challenge theChallenge)
        {
            metrics.CompleteStreaksModeGame(getCurrentStreak.Invoke(),
                getCurrentGoal.Invoke(), theChallenge.CurrentStage, theChallenge.CurrentStageReward);
        }

        private void SetChallenge(StageState stageState)
        {
            stageState.Challenge
                .Do(updatedChallenge => { challenge = updatedChallenge; });
        }

        private void OnRightQuestionAnswered()
        {
            // The streak is complete only when it equals the goal. With goal 10 and streak 10 the
            // victory path runs; with streak 7 the next question follows.
            var streakCompleted = getCurrentGoal.Invoke() == getCurrentStreak.Invoke();
            if (streakCompleted)
            {
                SendVictoryGuesses();
            }
            else
            {
                ContinueToNextQuestion();
            }
        }

        private void SendVictoryGuesses()
        {
            // Metrics use the challenge held before the send, and the another-chance gateway is
            // reset before the final guesses go out.
            SendStageCompletedMetrics(challenge);
            anotherChanceGateway.Reset();
            sendGuesses()
                .Do(OnFinalGuessesResponse)
                .Subscribe()
                .AddTo(subscriptions);
        }

        private void OnFinalGuessesResponse(StageState stageState)
        {
            // Both actions read the challenge in the response. The navigator call comes before
            // crowns are added, and nothing happens if the response carries no challenge.
            if (stageState.StageUnlocked)
            {
                stageState.Challenge
                    .Do(AdvanceStageInMain)
                    .Do(AddCrownsReward);
            }
            else
            {
                stageState.Challenge
                    .Do(GoBackToMain);
            }
        }

        private void ShowTryAgainPopup()
        {
            navigator.OpenTryAgainModal(getCurrentStreak.Invoke(), getCurrentGoal.Invoke(),  challenge);
            // Runs OnGameLost after the modal opens, so a shop popup deferred by a failed purchase
            // appears then.
            OnGameLost();
        }

        private void SendEndMetrics()
        {
            metrics.EndStreaksModeGame(getCurrentStreak.Invoke(), getCurrentGoal.Invoke(), challenge.CurrentStage);
        }

        /// <summary>
        /// Shows the not-enough-gold message now, and defers the shop popup until the game is lost.
        /// </summary>
        private void HandleNotEnoughCurrency()
        {
            view.ShowNotEnoughGold();
            OnGameLost = ShowShopPopup;
        }

        private void ShowShopPopup()
        {
            shopPopupGateway.ShowShopPopup();
            // Restores the no-op, so the popup opens once per failed purchase.
            OnGameLost = () => { };
        }

        private void DisableInteraction()
        {
            view.SetButtonsInteractable(false);
            // All three power-ups become inactive along with the answer buttons while feedback
            // plays.
            powerUpsWidgetPresenter.DisablePowerUps(PowerUpWidget.State.Inactive,
                PowerUpWidget.State.Inactive,
                PowerUpWidget.State.Inactive);
        }

        private void Bomb()
        {
            // Does nothing when there is no current question.
            var currentQuestion = getCurrentQuestion.Invoke();
            currentQuestion
                .Do(UseBombPowerUp);
        }

        private void UseBombPowerUp(Question question)
        {
            // When UseBomb returns answers, they are marked in the question state, bombed in the
            // view, and the power-ups are refreshed. When it returns nothing, the
            // not-enough-currency path runs.
            powerUpsGateway.UseBomb(question)
                .Do(questionState.BombAnswers)
                .Do(view.BombAnswers)
                .Do(_ => RefreshPowerUps())
                .DoWhenAbsent(HandleNotEnoughCurrency);
        }

        private void UseDoubleGuessPowerUp()
        {
            var question = getCurrentQuestion.Invoke().Value;

            // Charged by the question's category. On success, the animation, answer states and
            // power-ups update, and the flag is set so HandleGuessResult later closes the
            // animation.
            var hasBeenUsed = powerUpsGateway.UseDoubleGuess(question.Category);
            if (hasBeenUsed)
            {
                view.ShowDoubleGuessAnimation();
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
        
        private void UseSkipPowerUp()
        {
            // On success the clock stops, the state is marked skipped, and the next question is
            // loaded with the skip flag, so its flip uses the skip variant and its power-ups start
            // inactive.
            var skipped = skipQuestion.Invoke(getCurrentQuestion.Invoke().Value.Category);
            if (skipped)
            {
                view.StopClock();
                questionState.Skip();
                ContinueToNextQuestion(true);
            }
            else
            {
                HandleNotEnoughCurrency();
            }
        }
        
        private void PresentPowerUps()
        {
            powerUpsWidgetPresenter.Present();
        }

        private void RefreshPowerUps()
        {
            powerUpsWidgetPresenter.Refresh(questionState.PowerUps);
        }

        private void RemoveListeners()
        {
            // Mirrors AddListeners exactly, so after Hide no view or widget event reaches this
            // presenter.
            view.OnGuess -= Guess;
            view.OnTimeUp -= TimeUp;
            powerUpsWidgetPresenter.OnBombPowerUp -= Bomb;
            powerUpsWidgetPresenter.OnDoubleGuessPowerUp -= UseDoubleGuessPowerUp;
            powerUpsWidgetPresenter.OnSkipPowerUp -= UseSkipPowerUp;
        }
        
        private void AddListeners()
        {
            // Called from Present. Calling Present twice without Hide in between adds each handler
            // twice.
            view.OnGuess += Guess;
            view.OnTimeUp += TimeUp;
            powerUpsWidgetPresenter.OnBombPowerUp += Bomb;
            powerUpsWidgetPresenter.OnDoubleGuessPowerUp += UseDoubleGuessPowerUp;
            powerUpsWidgetPresenter.OnSkipPowerUp += UseSkipPowerUp;
        }


    }
}
