/*
 * Runs one classic-mode question screen. It binds view and power-up widget events to handlers,
 * fills the view with the current question, and sends guesses, timeouts and power-up uses to
 * injected actions. A final guess or timeout plays feedback and then opens a rate step, where a
 * rating calls getNextStep and passes the result to the navigator. After a wrong answer the screen
 * may offer the group's second-chance question or a question found by category, each behind a
 * popup. Handlers share currentQuestion, questionState, gameId, stepType and secondChanceUsed, so
 * PresentDefaultQuestion or PresentQuestionRate has to run first.
 */
using System;
using Garvotor.Sylania.AnotherChance.Presentation;
using Garvotor.Sylania.ClassicMode.Core;
using Garvotor.Sylania.ClassicMode.Core.Actions;
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.ClassicMode.Core.Domain;
using Garvotor.Sylania.ClassicMode.Presentation.Navigation;
using Garvotor.Sylania.ClassicMode.Shared;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Loader.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.QuestionDisplay.Presentation;
using Garvotor.Sylania.QuestionDisplayOld.Presentation;
using Garvotor.Sylania.Questions.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Widgets;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets;
using Garvotor.Utilities.Rx;
using Garvotor.Sylania.Tutorial.Presentation.Events;

using Garvotor.Sylania.Ads.Core.Services;
using Garvotor.Sylania.PowerUps.Actions;
using Functional.Maybe;
using UniRx;
using PowerUpWidget = Garvotor.Sylania.Shared.UnityDelivery.Widgets.PowerUpWidget;
using Question = Garvotor.Sylania.Questions.Core.Domain.Question;
using QuestionType = Garvotor.Sylania.Questions.Core.Domain.QuestionType;

namespace Garvotor.Sylania.ClassicMode.Presentation
{
    public class QuestionPresenter : Hideable
    {
        /// <summary>
        /// Holds feedback, rate, flip and next-step subscriptions so Hide can dispose them with one
        /// call.
        /// </summary>
        private readonly Disposer subscriptions = Disposer.Create();
        private readonly QuestionView view;
        private readonly PowerUpsWidgetPresenterFactory powerUpsWidgetPresenterFactory;
        private readonly AnotherChancePresenter anotherChancePresenter;
        private readonly TryToUseAnotherChanceByGold tryToUseAnotherChanceByGold;
        private readonly ClassicQuestionNavigator navigator;
        private Question currentQuestion;
        private long gameId;
        private string gameLanguage;
        private string stepType;
        private readonly Guess guess;
        private readonly GetNextStep getNextStep;
        private readonly StartGuessing startGuessing;
        /// <summary>
        /// The delegates below are bound to each action's Execute method in the constructor, so
        /// handlers call them directly.
        /// </summary>
        private readonly Action<long, Question, string, bool> timeUp;
        private readonly Func<PaymentReceipt> canBuyExtraTime;
        private readonly Func<AnswerOrdinal, Category, GameMode, string, Maybe<BombedAnswers>> bombPowerUp;
        private readonly Func<QuestionGroup, string, Maybe<Question>> skipPowerUp;
        private readonly Func<Category, string, int> extraTime;
        private readonly Func<Category, GameMode, string, bool> doubleGuessPowerUp;
        private readonly PowerUpsWidgetPresenter powerUpsWidgetPresenter;
        /// <summary>
        /// TransitionToRate calls this after wiring the rating. HandleNotEnoughCurrency sets it to
        /// PresentShopPopUp, and PresentShopPopUp sets it back to a no-op, so the shop opens once
        /// for each failed purchase.
        /// </summary>
        public Action OnGameFinished = () => { };
        /// <summary>
        /// Only PresentDefaultQuestion creates this state from a question group; skip, double
        /// guess, extra time and another chance then change it in place.
        /// </summary>
        private ClassicQuestionState questionState;
        /// <summary>
        /// This is the latest OnRate subscription. PresentAnotherChanceQuestion disposes it so that
        /// rating the question just finished no longer advances the game.
        /// </summary>
        private IDisposable rateSubscription;
        private readonly Metrics metrics;
        private readonly GameLanguageService gameLanguageService;
        private readonly ClassicModeShopPopupGateway classicModeShopPopupGateway;
        private readonly TutorialEventPublisher tutorialEventPublisher;
        private readonly FeatureChecker featureChecker;
        private readonly RewardedVideoService rewardedVideoService;
        private readonly FindQuestion findQuestion;
        /// <summary>
        /// Holds the chance popup and question lookup subscriptions. They are disposed before each
        /// new offer and in Hide.
        /// </summary>
        private readonly Disposer anotherChanceSubscriptions = Disposer.Create();
        /// <summary>
        /// UpdateSecondChanceUsed sets this to true once the group's second-chance question has
        /// been guessed or timed out. PresentDefaultQuestion and Hide reset it to false.
        /// </summary>
        private bool secondChanceUsed;
        private readonly LoaderView loader;
        
        /// <summary>
        /// Leaves every readonly collaborator unset; only the two disposers and OnGameFinished get
        /// values.
        /// </summary>
        protected QuestionPresenter()
        {
        }

        /// <summary>
        /// Wraps each action's Execute as a delegate and builds the power-up widget presenter from
        /// the view's widget view. It also subscribes the report button for the presenter's whole
        /// lifetime, because RemoveListeners does not touch that handler.
        /// </summary>
        public QuestionPresenter(GetNextStep getNextStepAction, StartGuessing startGuessingAction, Guess guess,
            TimeUp timeUpAction,
            BombPowerUp bombPowerUpAction, CanBuyExtraTime canBuyExtraTimeAction, OldExtraTimePowerUp extraTimePowerUpAction,
            ClassicSkipQuestionPowerUp skipQuestionPowerUp,
            DoubleGuessPowerUp doubleGuess,
            QuestionView view, PowerUpsWidgetPresenterFactory powerUpsWidgetPresenterFactory, LoaderView loader,
            AnotherChancePresenter anotherChancePresenter, TryToUseAnotherChanceByGold tryToUseAnotherChanceByGold,
            ClassicQuestionNavigator navigator, TutorialEventPublisher tutorialEventPublisher, FeatureChecker featureChecker,
            Metrics metrics, RewardedVideoService rewardedVideoService, GameLanguageService gameLanguageService, ClassicModeShopPopupGateway classicModeShopPopupGateway, FindQuestion findQuestion)
        {
            this.guess = guess;
            getNextStep = getNextStepAction;
            startGuessing = startGuessingAction;
            timeUp = timeUpAction.Execute;
            bombPowerUp = bombPowerUpAction.Execute;
            skipPowerUp = skipQuestionPowerUp.Execute;
            doubleGuessPowerUp = doubleGuess.Execute;
            extraTime = extraTimePowerUpAction.Execute;
            this.metrics = metrics;
            this.gameLanguageService = gameLanguageService;
            this.classicModeShopPopupGateway = classicModeShopPopupGateway;
            this.findQuestion = findQuestion;
            this.rewardedVideoService = rewardedVideoService;
            canBuyExtraTime = canBuyExtraTimeAction.Execute;
            this.powerUpsWidgetPresenterFactory = powerUpsWidgetPresenterFactory;
            this.view = view;
            this.anotherChancePresenter = anotherChancePresenter;
            this.tryToUseAnotherChanceByGold = tryToUseAnotherChanceByGold;
            this.navigator = navigator;
            this.tutorialEventPublisher = tutorialEventPublisher;
            this.featureChecker = featureChecker;

            if (featureChecker.IsQuestionReportEnabled())
            {
                view.EnableQuestionReport();    
            }
            
            // This must come after the factory field is assigned above, since
            // CreatePowerUpsWidgetPresenter reads that field.
            powerUpsWidgetPresenter = CreatePowerUpsWidgetPresenter(view);
            
            view.OnReportButtonClicked += OnReportButtonClicked;
            this.loader = loader;
        }

        /// <summary>
        /// Starts a fresh question. It clears the second-chance flag, builds a new state from the
        /// group, picks a question that can be shown, stores the game context and then calls
        /// Present.
        /// </summary>
        public virtual void PresentDefaultQuestion(QuestionGroup aQuestionGroup, long aGameId, string aStepType, string aGameLanguage = null)
        {
            secondChanceUsed = false;
            questionState = ClassicQuestionState.Default(aQuestionGroup);
            // For example, an image question whose image has not loaded is replaced by the group's
            // BackupQuestion.
            currentQuestion = GetDefaultQuestionOrBackupIfNecessary(aQuestionGroup);

            gameId = aGameId;
            // Without a language (the board navigator gives none) the game language service answers.
            gameLanguage = aGameLanguage ?? gameLanguageService.GetGameLanguage();
            stepType = aStepType;
            
            Present();
        }

        /// <summary>
        /// Resumes directly at the rating step for a question that was already answered. It sets
        /// only the question, game, step and language; questionState is left as it was.
        /// </summary>
        public virtual void PresentQuestionRate(Question aQuestion, string aStepType, long aGameId, bool isCorrectGuess)
        {
            currentQuestion = aQuestion;
            gameId = aGameId;
            stepType = aStepType;
            gameLanguage = gameLanguageService.GetGameLanguage();
            
            QuestionView aView = view;

            aView.ShowQuestionRateResumed(currentQuestion, GameMode.CLASSIC).Subscribe();
            
            aView.SetCategoryTitle(currentQuestion.Category);
            
            // All three power-up widgets are made inactive because nothing can be answered on the
            // rate screen.
            powerUpsWidgetPresenter.DisablePowerUps(PowerUpWidget.State.Inactive, PowerUpWidget.State.Inactive, PowerUpWidget.State.Inactive);
            
            // The banner turns on when the rate animation emits.
            IDisposable playRateSubscription = aView.PlayRate().Subscribe(_ => { aView.ToggleBanner(true); });

            // The caller's isCorrectGuess goes unchanged into the rating request.
            rateSubscription = aView.OnRate()
                .Subscribe(rate => { RateQuestion(rate, isCorrectGuess, currentQuestion.QuestionType); });
            
            subscriptions.Add(rateSubscription).Add(playRateSubscription);
        }

        private void OnReportButtonClicked()
        {
            // Uses the language service's current language rather than the stored gameLanguage.
            view.NavigateToQuestionReport(currentQuestion, gameLanguageService.GetGameLanguage(), HideQuestionReport);
        }

        private void HideQuestionReport()
        {
            view.HideQuestionReport();
        }
        
        private PowerUpsWidgetPresenter CreatePowerUpsWidgetPresenter(QuestionView questionView)
        {
            return powerUpsWidgetPresenterFactory.Create(questionView.GetPowerUpsWidgetView());
        }

        /// <summary>
        /// Listeners are removed before they are added, so presenting again does not attach each
        /// handler twice. Removing a handler that is not attached does nothing.
        /// </summary>
        private void Present()
        {
            RemoveListeners();
            AddListeners();

            view.ClearImage();
            view.ShowInitialQuestion();
            view.ToggleBanner(false);
            if (featureChecker.IsQuestionReportEnabled()) view.EnableQuestionReport();
            FillQuestionData();
            AnotherChanceRewardedVideoRequest();
        }

        /// <summary>
        /// Same steps as Present, but it refreshes power-ups from questionState instead of
        /// presenting the widget from scratch. Another-chance questions use this path.
        /// </summary>
        private void PresentAnotherQuestion()
        {
            RemoveListeners();
            AddListeners();

            view.ClearImage();
            view.ShowInitialQuestion();
            view.ToggleBanner(false);
            if (featureChecker.IsQuestionReportEnabled()) view.EnableQuestionReport();
            FillQuestionDataAndRefreshPowerUps();
            AnotherChanceRewardedVideoRequest();
        }

        private Question GetDefaultQuestionOrBackupIfNecessary(QuestionGroup aQuestionGroup)
        {
            // The backup is chosen only when the default question is an image type and its image
            // has not loaded; text questions always keep the default.
            if (aQuestionGroup.DefaultQuestion.IsImageType() && !aQuestionGroup.DefaultQuestion.HasImageLoaded())
            {
                return aQuestionGroup.BackupQuestion.Value;
            }

            return aQuestionGroup.DefaultQuestion;
        }

        private void AnotherChanceRewardedVideoRequest()
        {
            // A rewarded video is requested only when the another-chance A/B test feature is on.
            if (featureChecker.IsAnotherChanceAbTestingEnabled())
            {
                rewardedVideoService.Request("another-chance-reward");                
            }
        }

        private void FillQuestionData()
        {
            LoadImageIfIsImageQuestion();

            // The value returned by startGuessing for this question id goes to the view together
            // with the question.
            view.FillQuestionData(currentQuestion, startGuessing.Execute(currentQuestion.Id), GameMode.CLASSIC);

            view.SetCategoryTitle(currentQuestion.Category);

            PresentPowerUps();
        }

        private void FillQuestionDataAndRefreshPowerUps()
        {
            LoadImageIfIsImageQuestion();

            view.FillQuestionData(currentQuestion, startGuessing.Execute(currentQuestion.Id), GameMode.CLASSIC);

            view.SetCategoryTitle(currentQuestion.Category);

            RefreshPowerUps();
        }

        private void LoadImageIfIsImageQuestion()
        {
            if (currentQuestion.IsImageType())
            {
                // Only image-type questions reach this line, and it reads ImageBytes.Value
                // directly.
                view.ShowImageQuestion(currentQuestion.ImageBytes.Value, currentQuestion.Statement);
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

        /// <summary>
        /// Input is locked before the guess runs: answer buttons and all three power-ups are
        /// disabled. The result then picks one of four paths: correct, incorrect, retry, or
        /// tutorial given as correct.
        /// </summary>
        public void Guess(AnswerOrdinal playerGuess)
        {
            view.SetButtonsInteractable(false);

            powerUpsWidgetPresenter.DisablePowerUps(PowerUpWidget.State.Inactive, PowerUpWidget.State.Inactive,
                PowerUpWidget.State.Inactive);

            GuessResult guessResult = DoGuess(gameId, currentQuestion, playerGuess, stepType);

            IDisposable showFeedbackSubscription = null;

            if (guessResult.IsCorrect) showFeedbackSubscription = AdvanceCorrect(guessResult);
            else if (guessResult.IsIncorrect) showFeedbackSubscription = AdvanceIncorrect(playerGuess, guessResult);
            else if (guessResult.IsAnotherGuess) showFeedbackSubscription = RetryAnswer(playerGuess);
            else if (guessResult.IsTutorial) showFeedbackSubscription = GiveAsCorrect(playerGuess, guessResult);

            subscriptions.Add(showFeedbackSubscription);
        }

        /// <summary>
        /// Compares the current question id with the group's second-chance question. If the group
        /// has none, nothing changes. Because this runs after every guess and timeout, the flag
        /// turns true right after the second-chance question is answered.
        /// </summary>
        private void UpdateSecondChanceUsed()
        {
            GetSecondChanceQuestionFromGame().Do(question =>
            {
                if (currentQuestion.Id == question.Id)
                {
                    secondChanceUsed = true;
                }
            });
        }
        
        private bool IsAnotherChance()
        {
            return secondChanceUsed;
        }

        /// <summary>
        /// Marks the wrong answer in the state. Answer states and power-ups update when the
        /// feedback is subscribed, at its start rather than its end. The question stays open for
        /// another guess.
        /// </summary>
        private IDisposable RetryAnswer(AnswerOrdinal playerGuess)
        {
            questionState.MarkIncorrectAnswer(playerGuess);

            return view.ShowAnotherGuessFeedback().DoOnSubscribe(() =>
            {
                view.SetAnswersStates(questionState.Answers);

                RefreshPowerUps();
            }).SubscribeToCompletion(() => { });
        }

        /// <summary>
        /// Stops the clock and plays the correct feedback. It then publishes a tutorial GuessEvent,
        /// and only when that completes does it move to rating as correct.
        /// </summary>
        private IDisposable AdvanceCorrect(GuessResult guessResult)
        {
            view.StopClock();

            return view.ShowCorrectFeedback(guessResult.CorrectAnswer)
                .SelectMany(_ => TutorialPublish(new GuessEvent(guessResult.CorrectAnswer, true)))
                .SubscribeToCompletion(() => { TransitionToRate(true, currentQuestion.QuestionType); });
        }

        /// <summary>
        /// Same sequence as AdvanceCorrect, but it shows which answer was picked against the
        /// correct one and rates the guess as incorrect.
        /// </summary>
        private IDisposable AdvanceIncorrect(AnswerOrdinal playerGuess, GuessResult guessResult)
        {
            view.StopClock();

            return view.ShowIncorrectFeedback(guessResult.CorrectAnswer, playerGuess)
                .SelectMany(_ => TutorialPublish(new GuessEvent(guessResult.CorrectAnswer, true)))
                .SubscribeToCompletion(() => { TransitionToRate(false, currentQuestion.QuestionType); });
        }

        /// <summary>
        /// Used for tutorial results: incorrect feedback is shown but the question is rated as
        /// correct. With Do plus Subscribe, TransitionToRate runs on each value the tutorial
        /// publish emits, not on completion.
        /// </summary>
        private IDisposable GiveAsCorrect(AnswerOrdinal playerGuess, GuessResult guessResult)
        {
            view.StopClock();

            return view.ShowIncorrectFeedback(guessResult.CorrectAnswer, playerGuess)
                .SelectMany(_ => TutorialPublish(new GuessEvent(guessResult.CorrectAnswer, false))).Do(_ =>
                {
                    TransitionToRate(true, currentQuestion.QuestionType);
                }).Subscribe();
        }

        /// <summary>
        /// Disables power-ups, plays the time-up feedback, and only after that completes does it
        /// decide on extra time.
        /// </summary>
        public void TimeUp()
        {
            powerUpsWidgetPresenter.DisablePowerUps(PowerUpWidget.State.Inactive, PowerUpWidget.State.Inactive,
                PowerUpWidget.State.Inactive);

            IDisposable showTimeUpFeedback = view.ShowTimeUpFeedback().SubscribeToCompletion(OfferExtraTime);

            subscriptions.Add(showTimeUpFeedback);
        }

        /// <summary>
        /// The bomb action returns a Maybe. If present, the bombed answers go to the state and then
        /// the view, and power-ups refresh. If absent, the not-enough-currency path runs.
        /// Everything happens synchronously, with no subscription.
        /// </summary>
        public void UseBombPowerUp()
        {
            bombPowerUp
                .Invoke(currentQuestion.CorrectAnswer, currentQuestion.Category, GameMode.CLASSIC, stepType)
                .Do(questionState.BombAnswers)
                .Do(view.BombAnswers)
                .Do(_ => { RefreshPowerUps(); })
                .DoWhenAbsent(HandleNotEnoughCurrency);
        }

        /// <summary>
        /// The skip action may return a replacement from the question group; no value is treated as
        /// a failed purchase.
        /// </summary>
        public void UseSkipPowerUp()
        {
            skipPowerUp(questionState.QuestionGroup, stepType).Do(PresentAdditionalQuestion)
                .DoWhenAbsent(HandleNotEnoughCurrency);
        }

        /// <summary>
        /// Replaces the question and updates the state before the flip. The image is cleared and
        /// the new data filled only after the flip animation emits, so the old content stays
        /// visible during the flip.
        /// </summary>
        private void PresentAdditionalQuestion(Question question)
        {
            currentQuestion = question;
            questionState.Skip();
            questionState.EnableAllAnswers();

            view.StopClock();

            IDisposable showWithFlipSubscription = view.ShowWithFlip(true).Do(_ => { view.ClearImage(); })
                .Do(_ => { FillQuestionDataAndRefreshPowerUps(); }).Subscribe();

            subscriptions.Add(showWithFlipSubscription);
        }

        public void UseDoubleGuessPowerUp()
        {
            // The action returns false when the power-up cannot be paid for, which goes to the
            // same currency path as bomb and skip.
            bool isDoubleGuessPossible = doubleGuessPowerUp(currentQuestion.Category, GameMode.CLASSIC, stepType);

            if (isDoubleGuessPossible)
            {
                view.ShowDoubleGuessAnimation();
                questionState.DoubleGuess();
                view.SetAnswersStates(questionState.Answers);
                RefreshPowerUps();
            }
            else
            {
                HandleNotEnoughCurrency();
            }
        }

        /// <summary>
        /// Wires rating first, then fires OnGameFinished, and after that decides whether to offer a
        /// chance. Example: the first wrong answer has secondChanceUsed false, so the second chance
        /// is offered. A wrong answer on the second-chance question has it true, so an offer
        /// happens only if the classic another-chance feature is enabled.
        /// </summary>
        private void TransitionToRate(bool isCorrectGuess, QuestionType questionType)
        {
            QuestionView aView = view;

            IDisposable playRateSubscription = aView.PlayRate().Subscribe(_ => { aView.ToggleBanner(true); });

            rateSubscription = aView.OnRate()
                .Subscribe(rate => { RateQuestion(rate, isCorrectGuess, questionType); });
            
            subscriptions.Add(rateSubscription).Add(playRateSubscription);
            
            OnGameFinished();

            if (isCorrectGuess) return;

            if (CanNotUseAnotherChance()) return;

            ShowSecondOrAnotherChance();
        }

        /// <summary>
        /// True only when the second chance is already used and the classic another-chance feature
        /// is off.
        /// </summary>
        private bool CanNotUseAnotherChance()
        {
            return secondChanceUsed && !featureChecker.IsAnotherChanceForClassicEnabled();
        }

        private void ShowSecondOrAnotherChance()
        {
            // Drops any earlier popup or lookup before a new offer starts, so two offers are never
            // pending at once.
            anotherChanceSubscriptions.Dispose();
            
            if (SecondChanceWasNotUsed())
            {
                ShowSecondChance();
            }
            else
            {
                ShownAnotherChance();
            }
        }

        private void ShowSecondChance()
        {
            // The popup's Used result presents the group's SecondChanceQuestion, read through
            // .Value.
            PresentAnotherChancePopUp(() => { PresentAnotherChanceQuestion(GetSecondChanceQuestionFromGame().Value); });
        }

        /// <summary>
        /// Looks up a question in the default question's category and the stored game language,
        /// with the loader shown while it waits. If no question is found, no popup appears.
        /// </summary>
        private void ShownAnotherChance()
        {
            findQuestion.Execute(GetDefaultQuestionFromGame().Category, gameLanguage)
                .ShowLoading(loader)
                .Subscribe(maybeQuestion =>
                {
                    maybeQuestion.Do(PresentAnotherChancePopUp());
                })
                .AddTo(anotherChanceSubscriptions);
        }

        private Question GetDefaultQuestionFromGame()
        {
            return questionState.QuestionGroup.DefaultQuestion;
        }

        private Maybe<Question> GetSecondChanceQuestionFromGame()
        {
            return questionState.QuestionGroup.SecondChanceQuestion;
        }

        private bool SecondChanceWasNotUsed()
        {
            return !secondChanceUsed;
        }

        /// <summary>
        /// Returns an Action&lt;Question&gt; so Maybe.Do can pass the found question into the popup
        /// flow.
        /// </summary>
        private Action<Question> PresentAnotherChancePopUp()
        {
            return question =>
            {
                PresentAnotherChancePopUp(() => { PresentAnotherChanceQuestion(question); });
            };
        }

        /// <summary>
        /// Each popup result is forwarded together with the action that presents the chosen
        /// question. The popup is given the gold attempt action and the shop callback.
        /// </summary>
        private void PresentAnotherChancePopUp(Action presentQuestion)
        {
            IDisposable anotherChanceSubscription = anotherChancePresenter
                .Present(Metrics.Placement.ClassicGame, tryToUseAnotherChanceByGold.Execute, PresentShopPopUp, true)
                .Subscribe(result => { PresentQuestionOrSendTurnFinishedMetrics(result, presentQuestion); });

            anotherChanceSubscriptions.Add(anotherChanceSubscription);
        }

        private void PresentQuestionOrSendTurnFinishedMetrics(Result result, Action presentQuestion)
        {
            // Any result other than Used or Dismissed does nothing here.
            if (result == Result.Used)
            {
                presentQuestion.Invoke();
            }
            else if (result == Result.Dismissed)
            {
                SendTurnFinishedMetrics();
            }
        }

        /// <summary>
        /// Requires a prior rate step, because it disposes rateSubscription before swapping in the
        /// new question and marking another chance in the state.
        /// </summary>
        public virtual void PresentAnotherChanceQuestion(Question question)
        {
            rateSubscription.Dispose();
            questionState.AnotherChance();
            currentQuestion = question;
            questionState.EnableAllAnswers();

            PresentAnotherQuestion();
        }

        private void SendTurnFinishedMetrics()
        {
            metrics.TurnFinished(false);
        }

        /// <summary>
        /// Shows the shop and disarms OnGameFinished so the shop does not reopen at the next
        /// finish.
        /// </summary>
        private void PresentShopPopUp()
        {
            classicModeShopPopupGateway.ShowShopPopup();
            OnGameFinished = () => { };
        }

        /// <summary>
        /// Hides the banner, then requests the next step with the game id, rating, correctness and
        /// question type. The loader shows while the request runs, and the navigator receives the
        /// result.
        /// </summary>
        private void RateQuestion(QuestionRate rate, bool isCorrectGuess, QuestionType questionType)
        {
            view.ToggleBanner(false);

            IDisposable getNextStepSubscription = getNextStep.Execute(gameId, rate, isCorrectGuess, questionType)
                .ShowLoading(loader)
                .Subscribe(navigator.OnGameAdvanced);

            subscriptions.Add(getNextStepSubscription);
        }
        
        /// <summary>
        /// If the widget says the extra-time popup is disabled, the time-up ends immediately.
        /// Otherwise canBuyExtraTime runs once. Only a succeeded receipt shows the popup; any other
        /// receipt counts as declining.
        /// </summary>
        private void OfferExtraTime()
        {
            if (!powerUpsWidgetPresenter.IsExtraTimePopUpEnabled())
            {
                TimeUpAndTransitionToRate();
                return;
            }

            IDisposable getExtraTimeSubscription =
                ShowExtraTimePopup(canBuyExtraTime()).Subscribe(didBuy =>
                {
                    if (didBuy)
                    {
                        GiveExtraTime();
                    }
                    else
                    {
                        TimeUpAndTransitionToRate();
                    }
                });

            subscriptions.Add(getExtraTimeSubscription);
        }

        /// <summary>
        /// Records extra time in the state. After the animation emits, the clock is set to the
        /// value the extraTime action returns, and answers and power-ups are refreshed.
        /// </summary>
        private void GiveExtraTime()
        {
            questionState.ExtraTime();

            view.PlayExtraTime().Subscribe(_ =>
            {
                view.UpdateTime((int) extraTime(currentQuestion.Category, stepType));
                view.SetAnswersStates(questionState.Answers);
                RefreshPowerUps();
            });
        }

        /// <summary>
        /// Publishes a tutorial GuessEvent for the correct answer. If the tutorial handles it
        /// (true), the correct answer is submitted as a guess and the correct path follows.
        /// Otherwise the timeout is recorded and rating opens as incorrect.
        /// </summary>
        private void TimeUpAndTransitionToRate()
        {
            IDisposable transitionToRateNextState =
                TutorialPublish(new GuessEvent(currentQuestion.CorrectAnswer, false)).Do(
                    handled =>
                    {
                        if (handled)
                        {
                            GuessResult guessResult = DoGuess(gameId, currentQuestion, currentQuestion.CorrectAnswer, stepType);
                            
                            subscriptions.Add(AdvanceCorrect(guessResult));
                        }
                        else
                        {
                            DoTimeUp();
                            TransitionToRate(false, currentQuestion.QuestionType);
                        }
                    }).Subscribe();
            
            subscriptions.Add(transitionToRateNextState);
        }

        private void DoTimeUp()
        {
            // IsAnotherChance is read before UpdateSecondChanceUsed. Timing out on the
            // second-chance question itself therefore passes false, while a later another-chance
            // question passes true.
            timeUp(gameId, currentQuestion, stepType, IsAnotherChance());
            UpdateSecondChanceUsed();
        }
        
        /// <summary>
        /// The parameters hide the fields with the same names. The another-chance flag is read
        /// before the update, as in DoTimeUp.
        /// </summary>
        private GuessResult DoGuess(long gameId, Question currentQuestion, AnswerOrdinal answerOrdinal, string stepType)
        {
            GuessResult guessResult = guess.Execute(gameId, currentQuestion, answerOrdinal, stepType, IsAnotherChance());
            
            UpdateSecondChanceUsed();
            
            return guessResult;
        }

        private UniRx.IObservable<bool> ShowExtraTimePopup(PaymentReceipt paymentReceipt)
        {
            // A receipt that did not succeed yields false right away, without opening the popup.
            return paymentReceipt.Succeed()
                ? view.ShowExtraTimePopup(paymentReceipt)
                : Observable.Return(false);
        }

        /// <summary>
        /// Shows the gold warning and sets the shop popup to open when the game next finishes.
        /// </summary>
        private void HandleNotEnoughCurrency()
        {
            view.ShowNotEnoughGold();
            OnGameFinished = PresentShopPopUp;
        }

        private UniRx.IObservable<bool> TutorialPublish(TutorialEvent @event)
        {
            return tutorialEventPublisher.DoPublish(@event);
        }

        /// <summary>
        /// Resets the flag, disposes both subscription sets, hides the view and the widget, and
        /// detaches the five listeners. The report button handler added in the constructor stays
        /// attached.
        /// </summary>
        public virtual void Hide()
        {
            secondChanceUsed = false;
            
            anotherChanceSubscriptions.Dispose();
            view.Hide();
            powerUpsWidgetPresenter.Hide();
            RemoveListeners();
            view.ClearImage();
            subscriptions.Dispose();
        }

        /// <summary>
        /// Always returns the old Unity question view type, whatever view was injected.
        /// </summary>
        public Type GetViewType()
        {
            return typeof(Garvotor.Sylania.QuestionDisplayOld.UnityDelivery.UnityQuestionView);
        }

        /// <summary>
        /// Must stay symmetric with RemoveListeners; any handler added here without being removed
        /// there would stack on each presentation.
        /// </summary>
        private void AddListeners()
        {
            view.OnGuess += Guess;
            view.OnTimeUp += TimeUp;

            powerUpsWidgetPresenter.OnBombPowerUp += UseBombPowerUp;
            powerUpsWidgetPresenter.OnDoubleGuessPowerUp += UseDoubleGuessPowerUp;
            powerUpsWidgetPresenter.OnSkipPowerUp += UseSkipPowerUp;
        }

        private void RemoveListeners()
        {
            view.OnGuess -= Guess;
            view.OnTimeUp -= TimeUp;

            powerUpsWidgetPresenter.OnBombPowerUp -= UseBombPowerUp;
            powerUpsWidgetPresenter.OnDoubleGuessPowerUp -= UseDoubleGuessPowerUp;
            powerUpsWidgetPresenter.OnSkipPowerUp -= UseSkipPowerUp;
        }
    }
}
