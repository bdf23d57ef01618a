/*
 * Runs one streaks-mode session on the question screen. Present stores the challenge, starts the
 * interstitial strategy, shows the first question and hooks the view and power-up events. Each
 * guess or time-up disposes pending chains, disables input and routes by outcome: a correct answer
 * moves to the next question or, once streak equals goal, sends guesses and navigates back to
 * main. A wrong answer or time-up offers another chance, and an another-guess result lets the
 * player answer again. Declining the offer, or running out of questions with the stage no longer
 * in progress, sends guesses, costs a life, shows an interstitial and opens the try-again modal.
 * All Rx subscriptions share one Disposer, while questionState and hasUsedAnotherGuess hold the
 * per-question power-up state.
 */
using Garvotor.Sylania.ClassicMode.Core;
using Garvotor.Sylania.ClassicMode.Core.Domain;
using Garvotor.Sylania.ClassicMode.Presentation;
using Garvotor.Sylania.Loader.Presentation;
using Garvotor.Sylania.QuestionDisplay.Presentation;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets;
using Garvotor.Utilities.Rx;
using UniRx;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Widgets;
using Garvotor.Sylania.Questions.Core.Domain;
using System;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Inventory.Presentation;
using Functional.Maybe;
using Garvotor.Sylania.StreaksMode.Core;
using Garvotor.Sylania.StreaksMode.Core.Actions;
using Garvotor.Sylania.StreaksMode.Shared;
using Garvotor.Sylania.StreaksMode.Core.Domain;
using Garvotor.Sylania.StreaksMode.Presentation.Navigation;
using Garvotor.Sylania.Shop.Presentation;
using Garvotor.Sylania.Ads.Core.Services;
using Garvotor.Sylania.AnotherChance.Core.Domain;
using Garvotor.Sylania.AnotherChance.Presentation;
using Garvotor.Sylania.Shop.UnityDelivery;
using Garvotor.Sylania.Ads.Core.Domain;
using Garvotor.Sylania.PowerUps;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.QuestionDisplayOld.Presentation;
using Question = Garvotor.Sylania.Questions.Core.Domain.Question;
using QuestionState = Garvotor.Sylania.Questions.Core.Domain.QuestionState;

namespace Garvotor.Sylania.StreaksMode.Presentation
{
    public class QuestionPresenter: Hideable
    {
        /// <summary>
        /// Passed to the view as the answer time for every question; the presenter does no counting
        /// itself and learns of expiry only through the view's OnTimeUp.
        /// </summary>
        private const int SecondsToAnswer = 20;

        /// <summary>
        /// These delegates are bound to the Execute methods of the injected use cases in the full
        /// constructor.
        /// </summary>
        private readonly Func<AnswerOrdinal, GuessResult> guess;        
        private readonly Action timeUp;
        private readonly Func<IObservable<StageState>> sendGuesses;
        private readonly Func<Maybe<Question>> getCurrentQuestion;
        private readonly Func<int>  getCurrentStreak;
        private readonly Func<int> getCurrentGoal;

        readonly StreaksModeShopPopupGateway shopPopupGateway;
        private readonly StreaksInventoryGateway inventoryGateway;
        private readonly QuestionView view;
        private readonly StreaksPowerUpsGateway powerUpsGateway;
        private readonly ShopPopupPresenter shopPopupPresenter;
        private readonly CyclicInterstitialStrategy cyclicInterstitialStrategy;
        private readonly InterstitialService interstitialService; 
        private readonly AnotherChancePresenter anotherChancePresenter;
        private readonly OutOfLivesPresenter outOfLivesPresenter;
        private readonly FeatureChecker featureChecker;
        private readonly Metrics metrics;
        private readonly PowerUpsWidgetPresenterFactory powerUpsWidgetPresenterFactory;

        /// <summary>
        /// Holds every Rx subscription the presenter starts; it is disposed in Guess, TimeUp,
        /// OnAnotherChanceUsed and Hide, cancelling pending feedback or navigation chains, and
        /// later Add calls go to the same instance.
        /// </summary>
        private readonly Disposer subscriptions;
        private readonly Action resetAnotherChance;
        private readonly RewardedVideoService rewardedVideoService;
        private readonly StreaksModeMainNavigator navigator;
        private readonly Func<Category, bool> skipQuestion;
        private readonly Func<int> getBombCost;
        /// <summary>
        /// Arguments are the current stage, the current streak and the amount to pay, in that order
        /// (see ShowAnotherChanceIfAvailable).
        /// </summary>
        private readonly Func<int, int, int, bool> tryToUseAnotherChance;
        private readonly PowerUpsWidgetPresenter powerUpsWidgetPresenter;
        private Challenge challenge;
        /// <summary>
        /// Reset to a no-op in Present and run after the try-again modal opens;
        /// HandleNotEnoughCurrency swaps in ShowShopPopup, which puts the no-op back, so each
        /// failed purchase opens the shop at most once.
        /// </summary>
        public Action OnGameLost;
        /// <summary>
        /// Recreated for each question in FillQuestionData; tracks answer states and power-up
        /// availability for the question on screen.
        /// </summary>
        private QuestionState questionState;
        /// <summary>
        /// Set when a double guess is bought and cleared once a result other than another-guess
        /// arrives, so HandleGuessResult knows when to close the double-guess animation.
        /// </summary>
        private bool hasUsedAnotherGuess;

        /// <summary>
        /// Leaves every dependency unset; Present, Hide and the handlers rely on fields only the
        /// full constructor assigns.
        /// </summary>
        protected QuestionPresenter()
        {}

        public QuestionPresenter(QuestionView view,
                                    SendGuesses sendGuessesAction,
                                    Guess guessAction,
                                    TimeUp timeUpAction,
                                    GetCurrentQuestion getCurrentQuestionAction,
                                    GetCurrentStreak getCurrentStreakAction,
                                    GetCurrentGoal getCurrentGoalAction,
                                    TryToUseAnotherChance tryToUseAnotherChanceAction,
                                    StreaksSkipQuestionPowerUp skipQuestionPowerUp,
                                    StreaksPowerUpsGateway powerUpsGateway,
                                    StreaksModeShopPopupGateway shopPopupGateway,
                                    StreaksInventoryGateway inventoryGateway,
                                    ResetAnotherChance resetAnotherChance,
                                    PowerUpsWidgetPresenterFactory powerUpsWidgetPresenterFactory,
                                    CyclicInterstitialStrategy cyclicInterstitialStrategy,
                                    InterstitialService interstitialService,
                                    AnotherChancePresenter anotherChancePresenter,
                                    OutOfLivesPresenter outOfLivesPresenter,
                                    FeatureChecker featureChecker,
                                    Metrics theMetrics,
                                    RewardedVideoService rewardedVideoService,
                                    StreaksModeMainNavigator navigator,
                                    Garvotor.Sylania.Loader.UnityDelivery.LoaderView loader)
        {
            // Only the Execute methods of the use cases are kept, as delegates; the use-case
            // objects themselves are not stored.
            this.guess = guessAction.Execute;
            this.timeUp = timeUpAction.Execute;
            // Being a lambda, each sendGuesses() call runs Execute anew and wraps that new stream
            // with ShowLoading on the loader view.
            this.sendGuesses = () => sendGuessesAction.Execute().ShowLoading(loader);
            getCurrentStreak = getCurrentStreakAction.Execute;
            getCurrentGoal = getCurrentGoalAction.Execute;
            getCurrentQuestion = getCurrentQuestionAction.Execute;
            this.view = view;
            this.powerUpsGateway = powerUpsGateway;
            this.shopPopupGateway = shopPopupGateway;
            this.inventoryGateway = inventoryGateway;
            this.outOfLivesPresenter = outOfLivesPresenter;
            this.featureChecker = featureChecker;
            this.cyclicInterstitialStrategy = cyclicInterstitialStrategy;
            this.interstitialService = interstitialService;
            this.anotherChancePresenter = anotherChancePresenter;
            this.resetAnotherChance = resetAnotherChance.Execute;
            this.powerUpsWidgetPresenterFactory = powerUpsWidgetPresenterFactory;
            this.tryToUseAnotherChance = tryToUseAnotherChanceAction.Execute;
            this.skipQuestion = skipQuestionPowerUp.Execute;
            this.metrics = theMetrics;
            this.rewardedVideoService = rewardedVideoService;
            this.navigator = navigator;
            this.subscriptions = Disposer.Create();
            // Must follow the assignment of powerUpsWidgetPresenterFactory, which
            // CreatePowerUpsWidgetPresenter reads; one widget presenter is built per
            // QuestionPresenter and reused across challenges.
            this.powerUpsWidgetPresenter = CreatePowerUpsWidgetPresenter(view);
        }

        private PowerUpsWidgetPresenter CreatePowerUpsWidgetPresenter(QuestionView questionView)
        {
            return powerUpsWidgetPresenterFactory.Create(questionView.GetPowerUpsWidgetView());
        }

        /// <summary>
        /// Starts a session in this order: request the another-chance rewarded video only when the
        /// A/B flag is on, store the challenge, reset OnGameLost, start the interstitial strategy,
        /// show the first question if one exists, then attach listeners. Listeners are added even
        /// when no question is available, and each Present should be paired with Hide, which
        /// removes them; otherwise handlers would be attached twice.
        /// </summary>
        public virtual void Present(Challenge theChallenge)
        {
            if(featureChecker.IsAnotherChanceAbTestingEnabled())
            {
                rewardedVideoService.Request("another-chance-reward");
            }

            this.challenge = theChallenge;
            OnGameLost = () => {};
            this.cyclicInterstitialStrategy.Start(5);
            this.getCurrentQuestion().Do(ShowFirstQuestion);
            AddListeners();
        }

        /// <summary>
        /// The first question uses ShowInitialQuestion instead of the flip used for later ones.
        /// </summary>
        private void ShowFirstQuestion(Question question)
        {
            view.ShowInitialQuestion();
            FillQuestionData(question);
        }

        /// <summary>
        /// questionState is reset before the view is filled, so marks from bombs or double guesses
        /// on the previous question do not carry over. After a skip, all three power-up slots are
        /// set Inactive instead of being presented, so none can be used on the question that
        /// replaced the skipped one.
        /// </summary>
        private void FillQuestionData(Question question, bool useSkipQuestion = false)
        {
            questionState = QuestionState.Default();
            view.FillQuestionData(question, SecondsToAnswer, GameMode.STREAKS);
            view.ShowStreakProgress(getCurrentStreak(), getCurrentGoal());
            if(useSkipQuestion)
            {
                powerUpsWidgetPresenter.DisablePowerUps(PowerUpWidget.State.Inactive, PowerUpWidget.State.Inactive, PowerUpWidget.State.Inactive);
            } else {
                PresentPowerUps();
            }
        }

        /// <summary>
        /// Waits for the interstitial strategy's Advance stream to emit, then shows the next
        /// available question; when none is available it sends guesses to get more.
        /// skipQuestionUsed is forwarded to ShowWithFlip as useVfx and to FillQuestionData.
        /// </summary>
        public virtual void ContinueToNextQuestion(bool skipQuestionUsed = false)
        {
            var subscription = cyclicInterstitialStrategy.Advance().Subscribe(_ =>
            {
                this.getCurrentQuestion().Do(question => { ShowAnotherQuestion(question, skipQuestionUsed); }).DoWhenAbsent(RetrieveMoreQuestions);
            });
            subscriptions.Add(subscription);
        }

        /// <summary>
        /// FillQuestionData runs only when ShowWithFlip emits, not when it is called, so the new
        /// content is set as part of the flip sequence.
        /// </summary>
        private void ShowAnotherQuestion(Question question, bool skipQuestionUsed = false)
        {
            var subscription = view
                .ShowWithFlip(skipQuestionUsed)
                .Do(_ => { FillQuestionData(question, skipQuestionUsed); })
                .Subscribe();

            subscriptions.Add(subscription);
        }

        /// <summary>
        /// Reached when no question is left. An in-progress stage loops back through
        /// ContinueToNextQuestion, running Advance again; otherwise the run ends through
        /// OnAnotherChanceOfferDismissed, which sends guesses a second time.
        /// </summary>
        private void RetrieveMoreQuestions()
        {
            var subscription = sendGuesses().Subscribe(stageState => 
            {
                if(stageState.IsInProgress)
                {
                    ContinueToNextQuestion();
                }
                else
                {
                    OnAnotherChanceOfferDismissed();
                }
            });

            subscriptions.Add(subscription);
        }

        /// <summary>
        /// Earlier chains are disposed and buttons and power-ups disabled before the guess is
        /// evaluated, so the player can't answer again while feedback plays.
        /// </summary>
        private void Guess(AnswerOrdinal playerGuess)
        {
            subscriptions.Dispose();
            DisableInteraction();

            GuessResult guessResult = guess(playerGuess);

            HandleGuessResult(playerGuess, guessResult);
        }

        /// <summary>
        /// At most one branch runs, for correct, incorrect or another-guess results; if none of the
        /// three flags is set, handleGuessSubscription stays null and null is what gets added to
        /// subscriptions.
        /// </summary>
        private void HandleGuessResult(AnswerOrdinal playerGuess, GuessResult guessResult)
        {
            IDisposable handleGuessSubscription = null;
            
            if(guessResult.IsCorrect)
            {
                handleGuessSubscription = HandleCorrectGuess(guessResult);
            }
            else if(guessResult.IsIncorrect)
            {
                handleGuessSubscription = HandleIncorrectGuess(playerGuess, guessResult);
            }
            else if(guessResult.IsAnotherGuess)
            {
                handleGuessSubscription = RetryAnswer(playerGuess);
            }

            // Checked after the branch so the double-guess animation stays open during the second
            // try. Example: double guess bought, first pick wrong gives IsAnotherGuess and the
            // flag stays true; the second pick gives correct or incorrect, so the animation closes
            // and the flag clears.
            if(ShouldCloseDoubleGuessAnimation(guessResult))
            {
                view.CloseAndResetDoubleGuessAnimation();
                hasUsedAnotherGuess = false;
            }

            subscriptions.Add(handleGuessSubscription);
        }

        private bool ShouldCloseDoubleGuessAnimation(GuessResult guessResult)
        {
            return hasUsedAnotherGuess && !guessResult.IsAnotherGuess;
        }

        /// <summary>
        /// The clock stops before the feedback plays; when the feedback emits,
        /// OnRightQuestionAnswered chooses between the next question and victory.
        /// </summary>
        private IDisposable HandleCorrectGuess(GuessResult result)
        {
            view.StopClock();
            return view
                .ShowCorrectFeedback(result.CorrectAnswer)
                .Subscribe(_ =>
            {
                OnRightQuestionAnswered();
            });
        }

        /// <summary>
        /// After the wrong-answer feedback, control passes to the another-chance offer rather than
        /// ending the run directly.
        /// </summary>
        private IDisposable HandleIncorrectGuess(AnswerOrdinal playerGuess, GuessResult result)
        {
            view.StopClock();
            return view
                .ShowIncorrectFeedback(result.CorrectAnswer, playerGuess)
                .Subscribe(_ =>
            {
                ShowAnotherChanceIfAvailable();
            });
        }

        /// <summary>
        /// Used when a double guess absorbs a wrong pick: the pick is marked incorrect, and on
        /// subscription the view gets the updated answer states and the widget is refreshed. The
        /// clock keeps running and no step is chained on completion, so the presenter waits on the
        /// same question for another OnGuess or OnTimeUp.
        /// </summary>
        private IDisposable RetryAnswer(AnswerOrdinal playerGuess)
        {
            questionState.MarkIncorrectAnswer(playerGuess);
            return view
                .ShowAnotherGuessFeedback()
                .DoOnSubscribe(() => {
                    view.SetAnswersStates(questionState.Answers);
                    RefreshPowerUps();
                })
                .SubscribeToCompletion(() => { });
        }       

        /// <summary>
        /// Mirrors Guess: pending chains are disposed and input disabled, the time-up use case runs
        /// before the feedback, and afterwards the another-chance offer follows as for a wrong
        /// answer.
        /// </summary>
        private void TimeUp()
        {
            subscriptions.Dispose();
            DisableInteraction();

            timeUp();
            var subscription = view.ShowTimeUpFeedback().Subscribe(_ => 
            {
                ShowAnotherChanceIfAvailable();
            });

            subscriptions.Add(subscription);            
        }

        /// <summary>
        /// AmountToPay reads the stage and streak when the another-chance presenter invokes it, not
        /// when the offer opens, and reports whether paying succeeded. Result.Used resumes play
        /// with the next question; any other result ends the run. ShowShopPopup is handed over as
        /// the shop callback.
        /// </summary>
        private void ShowAnotherChanceIfAvailable()
        {
            Func<int, bool> AmountToPay = (amountToPay) => 
            {
                return tryToUseAnotherChance(challenge.CurrentStage, getCurrentStreak(), amountToPay);
            };

            var subscription = anotherChancePresenter
                .Present(Metrics.Placement.StreaksMode, AmountToPay, ShowShopPopup, true)
                .Subscribe(result => 
                {
                    if(result == Result.Used)
                    {
                        OnAnotherChanceUsed();
                    }
                    else
                    {
                        OnAnotherChanceOfferDismissed();
                    }
                });

            subscriptions.Add(subscription);
        }

        /// <summary>
        /// Ends the run: another-chance state is reset and guesses are sent; then, for each
        /// emission, the returned challenge replaces the stored one, end metrics go out with that
        /// updated stage, one life is taken, an interstitial is shown, and when it emits the
        /// try-again modal opens. Also reached from RetrieveMoreQuestions when the stage is over.
        /// </summary>
        public virtual void OnAnotherChanceOfferDismissed()
        {
            resetAnotherChance();

            var subscription = sendGuesses().Do(SetChallenge)
                                            .Do(_ => SendEndMetrics())
                                            .Do(_ => LoseOneLife())
                                            .SelectMany(_ => interstitialService.Show()).Subscribe(_ => 
                                            {                
                                                ShowTryAgainPopup();
                                            });                                    

            subscriptions.Add(subscription);
        }

        /// <summary>
        /// After the life is removed, if the inventory reports too few lives the out-of-lives
        /// presenter is asked to prepare its video reward.
        /// </summary>
        private void LoseOneLife()
        {
            inventoryGateway.LoseOneLife();
            if(!inventoryGateway.HasEnoughLives())
            {
                outOfLivesPresenter.PrepareVideoReward();
            }
        }

        /// <summary>
        /// Stage-completed metrics use the challenge held before the server response; the response
        /// then decides the navigation.
        /// </summary>
        private void SendVictoryGuesses()
        {
            SendStageCompletedMetrics(challenge);
            var subscription = sendGuesses().Subscribe(OnFinalGuessesResponse);
            subscriptions.Add(subscription);
        }

        /// <summary>
        /// An unlocked stage navigates back to main advancing the stage and then adds the crowns
        /// reward; otherwise it returns to main as after a loss. Both use the challenge from the
        /// response and do nothing if it is absent.
        /// </summary>
        private void OnFinalGuessesResponse(StageState stageState)
        {
            if(stageState.StageUnlocked)
            {
                stageState.Challenge.Do(challenge => 
                {
                    AdvanceStageInMain(challenge);
                    AddCrownsReward(challenge);
                });
            }
            else
            {
                stageState.Challenge.Do(GoBackToMain);
            }
        }

        /// <summary>
        /// Reads the reward of the stage before CurrentStage: with CurrentStage 3 it adds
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
            metrics.CompleteStreaksModeGame(getCurrentStreak(), getCurrentGoal(), theChallenge.CurrentStage,
                theChallenge.CurrentStageReward);
        }

        /// <summary>
        /// The stored challenge is left unchanged when the stage state carries none.
        /// </summary>
        private void SetChallenge(StageState stageState)
        {
            stageState.Challenge.Do(updatedChallenge =>
            {
                challenge = updatedChallenge;
            });
        }

        /// <summary>
        /// Streak and goal are read when the correct feedback ends, and only equality triggers
        /// victory. Example: goal 10 and streak 10 sends victory guesses; streak 7 moves to the
        /// next question.
        /// </summary>
        private void OnRightQuestionAnswered()
        {
            var streakReached = getCurrentGoal() == getCurrentStreak();
            if(streakReached)
            {
                SendVictoryGuesses();
            }
            else
            {
                ContinueToNextQuestion();
            }            
        }

        /// <summary>
        /// OnGameLost runs after the modal opens; it is a no-op unless a failed power-up purchase
        /// set it to ShowShopPopup.
        /// </summary>
        private void ShowTryAgainPopup()
        {
            navigator.OpenTryAgainModal(getCurrentStreak(), getCurrentGoal(), challenge);
            OnGameLost();
        }

        private void SendEndMetrics()
        {
            metrics.EndStreaksModeGame(getCurrentStreak(), getCurrentGoal(), challenge.CurrentStage);
        }

        /// <summary>
        /// Dispose clears the offer subscription and older chains before the next question is
        /// requested; skip is false, so power-ups are presented normally.
        /// </summary>
        private void OnAnotherChanceUsed()
        {
            subscriptions.Dispose();
            ContinueToNextQuestion();
        }

        /// <summary>
        /// Shows the gold warning now and defers the shop: if the run later ends, ShowTryAgainPopup
        /// calls OnGameLost and the shop opens after the try-again modal.
        /// </summary>
        private void HandleNotEnoughCurrency()
        {                    
            view.ShowNotEnoughGold();
            OnGameLost = ShowShopPopup;
        }

        /// <summary>
        /// Putting the no-op back makes a deferred shop open only once.
        /// </summary>
        private void ShowShopPopup()
        {
            shopPopupGateway.ShowShopPopup();
            OnGameLost = () => {};
        }

        /// <summary>
        /// All three power-up slots are set Inactive together with the answer buttons.
        /// </summary>
        private void DisableInteraction()
        {
            view.SetButtonsInteractable(false);
            powerUpsWidgetPresenter.DisablePowerUps(PowerUpWidget.State.Inactive, PowerUpWidget.State.Inactive, PowerUpWidget.State.Inactive);
        }

        /// <summary>
        /// Tears the session down: view and widget hidden, the presenter's and the view's
        /// subscriptions disposed, then the event handlers detached so a later Present attaches a
        /// single set.
        /// </summary>
        public void Hide()
        {
            view.Hide();						
            powerUpsWidgetPresenter.Hide();
            subscriptions.Dispose();
            this.view.DisposeSubscriptions();
            RemoveListeners();
        }

        /// <summary>
        /// Does nothing when no question is current.
        /// </summary>
        void Bomb()
        {
            Maybe<Question> optionalCurrentQuestion = getCurrentQuestion();
            optionalCurrentQuestion.Do(UseBombPowerUp);
        }

        /// <summary>
        /// UseBomb yields a Maybe of bombed answers: when present they are recorded in
        /// questionState, shown in the view, and the widget refreshed; when absent the
        /// not-enough-gold path runs. questionState must be updated before RefreshPowerUps reads
        /// its PowerUps.
        /// </summary>
        private void UseBombPowerUp(Question question)
        {
            powerUpsGateway.UseBomb(question)
                           .Do(questionState.BombAnswers)
                           .Do(view.BombAnswers)
                           .Do(_ => RefreshPowerUps())
                           .DoWhenAbsent(HandleNotEnoughCurrency);
        }

        /// <summary>
        /// Reads .Value directly, unlike Bomb, so it expects a current question. On success the
        /// animation starts, questionState allows a second guess, and setting the flag lets
        /// HandleGuessResult close the animation later; on failure the not-enough-gold path runs.
        /// </summary>
        void UseDoubleGuessPowerUp()
        {
            Question question = getCurrentQuestion().Value;
            bool wasUsed = powerUpsGateway.UseDoubleGuess(question.Category);

            if(wasUsed)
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

        /// <summary>
        /// On success the clock stops, questionState records the skip, and the next question
        /// follows with skipQuestionUsed true, so the flip uses VFX and every power-up stays
        /// inactive on the new question; on failure the not-enough-gold path runs.
        /// </summary>
        void UseSkipPowerUp()
        {
            bool wasUsed = skipQuestion(getCurrentQuestion().Value.Category);
            if(wasUsed)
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

        /// <summary>
        /// The widget is driven from questionState.PowerUps, so call this after questionState has
        /// changed.
        /// </summary>
        private void RefreshPowerUps()
        {
            powerUpsWidgetPresenter.Refresh(questionState.PowerUps);
        }

        /// <summary>
        /// Returns a fixed view type whatever view instance was injected.
        /// </summary>
        public Type GetViewType()
        {
            return typeof(Garvotor.Sylania.QuestionDisplayOld.UnityDelivery.UnityQuestionView);
        }

        /// <summary>
        /// Removes exactly the five handlers AddListeners attaches.
        /// </summary>
        private void RemoveListeners()
        {
            view.OnGuess -= Guess;						
            view.OnTimeUp -= TimeUp;						
            powerUpsWidgetPresenter.OnBombPowerUp -= Bomb;						
            powerUpsWidgetPresenter.OnDoubleGuessPowerUp -= UseDoubleGuessPowerUp;						
            powerUpsWidgetPresenter.OnSkipPowerUp -= UseSkipPowerUp;
        }

        /// <summary>
        /// Routes view events to Guess and TimeUp and widget events to the three power-up handlers;
        /// called from Present after the first question is shown.
        /// </summary>
        private void AddListeners()
        {
            view.OnGuess += Guess;
            view.OnTimeUp += TimeUp;
            powerUpsWidgetPresenter.OnBombPowerUp += Bomb;						
            powerUpsWidgetPresenter.OnDoubleGuessPowerUp += UseDoubleGuessPowerUp;						
            powerUpsWidgetPresenter.OnSkipPowerUp += UseSkipPowerUp;
        }
    }
}
