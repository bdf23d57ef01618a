/*
 * Runs one classic-mode question from display to rating: it shows the question, takes guesses and
 * power-up taps from the view, records results through injected actions, and ends by asking the
 * player to rate the question before moving to the next step. Most methods share the current
 * question, game id, step type, language and a per-question state object, which are set by
 * PresentDefaultQuestion, PresentQuestionRate or an another-chance question and then read by the
 * handlers. A wrong answer or time-up can lead to a second-chance question from the group, or,
 * when unlimited another chance is on, to a question found by category, each offered through a
 * popup. Rx subscriptions for feedback, rating and popups go into disposers that Hide clears.
 */
using System;
using System.Linq;
using Garvotor.Sylania.AnotherChance.Presentation;
using Garvotor.Sylania.ClassicMode.Core;
using Garvotor.Sylania.ClassicMode.Core.Actions;
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.ClassicMode.Core.Domain;
using Garvotor.Sylania.ClassicMode.Presentation.Navigation;
using Garvotor.Sylania.ClassicMode.Shared;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Loader.Presentation;
using Garvotor.Sylania.PowerUps.Actions;
using Garvotor.Sylania.QuestionDisplayOld.Presentation;
using Garvotor.Sylania.QuestionDisplayOld.UnityDelivery;
using Garvotor.Sylania.Questions.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Service;
using static Garvotor.Sylania.Shared.Infrastructure.Metrics;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Widgets;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets;
using Garvotor.Sylania.Tutorial.Presentation.Events;
using Garvotor.Utilities.Rx;
using Garvotor.Sylania.Ads.Core.Services;
using Garvotor.Sylania.Loader.UnityDelivery;
using Functional.Maybe;
using UniRx;
using UnityEngine;
using GuessResult = Garvotor.Sylania.ClassicMode.Core.Actions.GuessResult;
using Category = Garvotor.Sylania.Shared.Core.Domain.Category;

namespace Garvotor.Sylania.ClassicMode.Presentation
{
    /// <summary>
    /// Drives a QuestionView and its power-ups widget; view events reach the private handlers only
    /// after AddListeners has run inside PresentQuestion.
    /// </summary>
    public class OldQuestionPresenter : Hideable
    {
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
        /// These delegate fields hold the Execute methods of the injected actions, so the handlers
        /// call them directly without keeping the action objects.
        /// </summary>
        private readonly Action<long, Question, string, bool> timeUp;
        private readonly Func<PaymentReceipt> canBuyExtraTime;
        private readonly Func<AnswerOrdinal, Category, GameMode, string, Maybe<BombedAnswers>> bombPowerUp;
        private readonly Func<QuestionGroup, string, Maybe<Question>> skipPowerUp;
        private readonly Func<Category, string, int> extraTime;
        private readonly Func<Category, GameMode, string, bool> doubleGuessPowerUp;
        private readonly PowerUpsWidgetPresenter powerUpsWidgetPresenter;
        /// <summary>
        /// Per-question state (answer states, power-ups, group) that is replaced on each default
        /// question and changed in place by skip, bomb, double guess, extra time and another
        /// chance.
        /// </summary>
        private ClassicQuestionState questionState;
        /// <summary>
        /// Holds the latest rate listener so PresentAnotherChanceQuestion can drop it before the
        /// new question is shown.
        /// </summary>
        private IDisposable rateSubscription;
        private readonly Disposer subscriptions = Disposer.Create();
        /// <summary>
        /// Invoked once a question reaches the rate stage; HandleNotEnoughCurrency swaps in
        /// PresentShopPopUp and PresentShopPopUp puts the no-op back, so the shop opens at most
        /// once per failed purchase.
        /// </summary>
        public Action OnGameFinished = () => { };
        private readonly GameLanguageService gameLanguageService;
        private readonly ClassicModeShopPopupGateway classicModeShopPopupGateway;
        private readonly TutorialEventPublisher tutorialEventPublisher;
        private readonly ClassicModeFeatureChecker featureChecker;
        private readonly RewardedVideoService rewardedVideoService;
        private readonly FindQuestion findQuestion;
        /// <summary>
        /// Kept apart from subscriptions so a pending another-chance lookup can be dropped without
        /// ending the rating and feedback flows.
        /// </summary>
        private readonly Disposer anotherChanceSubscriptions = Disposer.Create();
        /// <summary>
        /// Becomes true after a guess or time-up on the group's second-chance question; it decides
        /// whether a wrong answer offers the second-chance question or a found one, and is reset
        /// per default question and on Hide.
        /// </summary>
        private bool secondChanceUsed;
        private readonly LoaderView loader;

        /// <summary>
        /// Parameterless constructor that leaves every readonly field null; only subclasses can
        /// call it.
        /// </summary>
        protected OldQuestionPresenter()
        {
        }

        public OldQuestionPresenter(
            GetNextStep getNextStepAction,
            StartGuessing startGuessingAction,
            Guess guess,
            TimeUp timeUpAction,
            BombPowerUp bombPowerUpAction,
            CanBuyExtraTime canBuyExtraTimeAction,
            OldExtraTimePowerUp oldExtraTimePowerUpAction,
            ClassicSkipQuestionPowerUp skipQuestionPowerUp,
            DoubleGuessPowerUp doubleGuess,
            QuestionView view,
            PowerUpsWidgetPresenterFactory powerUpsWidgetPresenterFactory,
            LoaderView loader,
            AnotherChancePresenter anotherChancePresenter,
            TryToUseAnotherChanceByGold tryToUseAnotherChanceByGold,
            ClassicQuestionNavigator navigator,
            TutorialEventPublisher tutorialEventPublisher,
            ClassicModeFeatureChecker featureChecker,
            RewardedVideoService rewardedVideoService,
            GameLanguageService gameLanguageService, 
            ClassicModeShopPopupGateway classicModeShopPopupGateway,
            FindQuestion findQuestion)
        {
            this.guess = guess;
            getNextStep = getNextStepAction;
            startGuessing = startGuessingAction;
            timeUp = timeUpAction.Execute;
            bombPowerUp = bombPowerUpAction.Execute;
            skipPowerUp = skipQuestionPowerUp.Execute;
            doubleGuessPowerUp = doubleGuess.Execute;
            extraTime = oldExtraTimePowerUpAction.Execute;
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
            // The question report is enabled here when the feature is on; PresentQuestion enables
            // it again for each question under the same flag.
            if (featureChecker.IsQuestionReportEnabled())
            {
                view.EnableQuestionReport();
            }
            powerUpsWidgetPresenter = CreatePowerUpsWidgetPresenter(view);
            // Subscribed once for the lifetime of the presenter, unlike the guess and power-up
            // handlers, which are re-attached per question.
            view.OnReportButtonClicked += OnReportButtonClicked;
            this.loader = loader;
        }

        /// <summary>
        /// Starts a fresh default question: the flag and state are reset before PresentQuestion,
        /// because PresentQuestion and the power-up refreshes read both.
        /// </summary>
        public virtual void PresentDefaultQuestion(QuestionGroup aQuestionGroup, long aGameId, string aStepType, string aGameLanguage)
        {
            secondChanceUsed = false;
            questionState = ClassicQuestionState.Default(aQuestionGroup);
            currentQuestion = GetDefaultQuestionOrBackupIfNecessary(aQuestionGroup);
            gameId = aGameId;
            gameLanguage = aGameLanguage;
            stepType = aStepType;
            PresentQuestion();
            PresentPowerUps();
        }

        /// <summary>
        /// Resumes straight at the rate stage for a question already answered, with power-ups shown
        /// inactive; the rating is then sent like any other through RateQuestion.
        /// </summary>
        public virtual void PresentQuestionRate(Question aQuestion, string aStepType, long aGameId, bool isCorrectGuess)
        {
            currentQuestion = aQuestion;
            gameId = aGameId;
            stepType = aStepType;
            // The language comes from the service here because no caller passes it on this path.
            gameLanguage = gameLanguageService.GetGameLanguage();

            view
                .ShowQuestionRateResumed(currentQuestion, GameMode.CLASSIC)
                .Subscribe();

            view.SetCategoryTitle(currentQuestion.Category);

            powerUpsWidgetPresenter.DisablePowerUps(PowerUpWidget.State.Inactive,
                PowerUpWidget.State.Inactive,
                PowerUpWidget.State.Inactive);
            var rateQuestionAnimation = view
                .PlayRate()
                .Subscribe(_ => { view.ToggleBanner(true); });

            rateSubscription = view.OnRate()
                .Subscribe(rate => RateQuestion(rate, isCorrectGuess, currentQuestion.QuestionType));

            subscriptions.Add(rateSubscription).Add(rateQuestionAnimation);
        }

        /// <summary>
        /// Opens the report screen for the current question and passes HideQuestionReport as the
        /// callback that closes it.
        /// </summary>
        private void OnReportButtonClicked()
        {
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
        /// Removing before adding keeps exactly one copy of each handler, since removing a handler
        /// that was never added does nothing for C# events; this matters because another-chance
        /// questions call this again on the same view.
        /// </summary>
        private void PresentQuestion()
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
        /// An image question whose image is not loaded is replaced by the group's backup question;
        /// this reads BackupQuestion.Value, so such a group needs a backup.
        /// </summary>
        private Question GetDefaultQuestionOrBackupIfNecessary(QuestionGroup aQuestionGroup)
        {
            if (aQuestionGroup.DefaultQuestion.IsImageType() && !aQuestionGroup.DefaultQuestion.HasImageLoaded())
            {
                return aQuestionGroup.BackupQuestion.Value;
            }
            return aQuestionGroup.DefaultQuestion;
        }

        /// <summary>
        /// Requests a rewarded video ahead of time for the another-chance popup, only when that
        /// test feature is on.
        /// </summary>
        private void AnotherChanceRewardedVideoRequest()
        {
            if (featureChecker.IsAnotherChanceAbTestingEnabled())
            {
                rewardedVideoService.Request("another-chance-reward");
            }
        }

        private void FillQuestionData()
        {
            LoadImageIfIsImageQuestion();
            // startGuessing runs for the question id each time data is filled, so a skipped-to
            // question also gets its own start, and its result goes into the view with the
            // question.
            view.FillQuestionData(currentQuestion, startGuessing.Execute(currentQuestion.Id), GameMode.CLASSIC);
            view.SetCategoryTitle(currentQuestion.Category);
        }

        private void LoadImageIfIsImageQuestion()
        {
            if (currentQuestion.IsImageType())
            {
                view.ShowImageQuestion(currentQuestion.ImageBytes.Value, currentQuestion.Statement);
            }
        }

        /// <summary>
        /// Called only for a default question; later questions use RefreshPowerUps with the current
        /// state instead.
        /// </summary>
        private void PresentPowerUps()
        {
            powerUpsWidgetPresenter.Present();
        }

        private void RefreshPowerUps()
        {
            powerUpsWidgetPresenter.Refresh(questionState.PowerUps);
        }

        /// <summary>
        /// Buttons and power-ups are disabled before the guess is recorded so no second tap or
        /// power-up can arrive while feedback plays.
        /// </summary>
        private void Guess(AnswerOrdinal playerGuess)
        {
            view.SetButtonsInteractable(false);
            powerUpsWidgetPresenter.DisablePowerUps(PowerUpWidget.State.Inactive,
                PowerUpWidget.State.Inactive,
                PowerUpWidget.State.Inactive);

            // The result is one of four kinds: correct and incorrect end the question, another
            // guess keeps it open after a double guess, and tutorial shows the player as wrong but
            // rates the question as correct.
            var result = DoGuess(gameId, currentQuestion, playerGuess, stepType);
            IDisposable resultPresenter = null;

            if (result.IsCorrect)
            {
                resultPresenter = AdvanceCorrect(result);
            }
            else if (result.IsIncorrect)
            {
                resultPresenter = AdvanceIncorrect(playerGuess, result);
            }
            else if (result.IsAnotherGuess)
            {
                resultPresenter = RetryAnswer(playerGuess);
            }
            else if (result.IsTutorial)
            {
                resultPresenter = GiveAsCorrect(playerGuess, result);
            }

            // Each feedback flow is kept so Hide can stop it mid-animation.
            subscriptions.Add(resultPresenter);
        }

        /// <summary>
        /// Compares the current question with the group's second-chance question, if the group has
        /// one, and sets the flag when they match; a group with none leaves it unchanged.
        /// </summary>
        private void UpdateSecondChanceUsed()
        {
            GetSecondChanceQuestionFromGame()
                .Do(question =>
                {
                    if(currentQuestion.Id == question.Id)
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
        /// The wrong answer is marked in state first, so the answers and power-ups shown when the
        /// feedback is subscribed already reflect it.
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

        private IDisposable AdvanceCorrect(GuessResult guessResult)
        {
            view.StopClock();
            // Feedback, then the tutorial event, then the rate stage; TransitionToRate runs only
            // when the chain completes.
            return view.ShowCorrectFeedback(guessResult.CorrectAnswer)
                .SelectMany(_ => DoPublish(new GuessEvent(guessResult.CorrectAnswer, true)))
                .SubscribeToCompletion(() => TransitionToRate(true, currentQuestion.QuestionType));
        }

        private IDisposable AdvanceIncorrect(AnswerOrdinal playerGuess, GuessResult guessResult)
        {
            view.StopClock();

            // The chain is the same as for a correct answer, except the view marks the player's
            // answer wrong and the rate stage is entered as incorrect.
            return view.ShowIncorrectFeedback(guessResult.CorrectAnswer, playerGuess)
                .SelectMany(_ => DoPublish(new GuessEvent(guessResult.CorrectAnswer, true)))
                .SubscribeToCompletion(() => TransitionToRate(false, currentQuestion.QuestionType));
        }

        private IDisposable GiveAsCorrect(AnswerOrdinal playerGuess, GuessResult guessResult)
        {
            view.StopClock();

            // The player sees the incorrect feedback, yet TransitionToRate gets true, so no second
            // chance is offered; here it runs on each item the publish emits, not on completion.
            return view.ShowIncorrectFeedback(guessResult.CorrectAnswer, playerGuess)
                .SelectMany(_ => DoPublish(new GuessEvent(guessResult.CorrectAnswer, false)))
                .Do(_ => TransitionToRate(true, currentQuestion.QuestionType))
                .Subscribe();
        }

        /// <summary>
        /// Power-ups go inactive at once; the extra-time offer waits until the time-up feedback
        /// completes.
        /// </summary>
        public void TimeUp()
        {
            powerUpsWidgetPresenter.DisablePowerUps(PowerUpWidget.State.Inactive,
                PowerUpWidget.State.Inactive,
                PowerUpWidget.State.Inactive);
            var seconds = view.ShowTimeUpFeedback();

            var disposable = seconds.SubscribeToCompletion(OfferExtraTime);

            subscriptions.Add(disposable);
        }

        public void UseBombPowerUp()
        {
            // A present result is applied to state before the view and then the widget is
            // refreshed; an absent result is treated as lacking currency.
            bombPowerUp(currentQuestion.CorrectAnswer, currentQuestion.Category, GameMode.CLASSIC, stepType)
                .Do(questionState.BombAnswers)
                .Do(view.BombAnswers)
                .Do(_ => RefreshPowerUps())
                .DoWhenAbsent(HandleNotEnoughCurrency);
        }

        /// <summary>
        /// A present question replaces the current one through PresentAdditionalQuestion; an absent
        /// result means lacking currency.
        /// </summary>
        public void UseSkipPowerUp()
        {
            skipPowerUp(questionState.QuestionGroup, stepType)
                .Do(PresentAdditionalQuestion)
                .DoWhenAbsent(HandleNotEnoughCurrency);
        }

        /// <summary>
        /// The clock is stopped and the state updated before the flip; the image is cleared and the
        /// new data filled only after the flip emits, so the old question stays visible until then.
        /// </summary>
        private void PresentAdditionalQuestion(Question question)
        {
            currentQuestion = question;

            questionState.Skip();
            questionState.EnableAllAnswers();
            view.StopClock();

            view
                .ShowWithFlip(true)
                .Do(_ => view.ClearImage())
                .Do(_ => FillQuestionData())
                .Do(_ => RefreshPowerUps())
                .Subscribe()
                .AddTo(subscriptions);
        }

        /// <summary>
        /// The view and widget change only when the power-up returns true; false is treated as
        /// lacking currency.
        /// </summary>
        public void UseDoubleGuessPowerUp()
        {
            var usedDoubleGuess = doubleGuessPowerUp(currentQuestion.Category, GameMode.CLASSIC, stepType);
            if (usedDoubleGuess)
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
        /// The rate listener is always set up and OnGameFinished always invoked; only an incorrect
        /// result can go on to another chance.
        /// </summary>
        private void TransitionToRate(bool isCorrectGuess, QuestionType questionType)
        {
            var rateQuestionAnimation = view
                .PlayRate()
                .Subscribe(_ => { view.ToggleBanner(true); });

            rateSubscription = view.OnRate()
                .Subscribe(rate => RateQuestion(rate, isCorrectGuess, questionType));

            subscriptions.Add(rateSubscription).Add(rateQuestionAnimation);
            // This may open the shop popup if a purchase failed earlier on this question.
            OnGameFinished();

            if (isCorrectGuess)
            {
                return;
            }

            if (CanNotUseAnotherChance())
            {
                return;
            }

            ShowSecondOrAnotherChance();
        }

        /// <summary>
        /// True only when the second chance was used and unlimited another chance is off; for
        /// example, a second wrong answer with the feature off returns true and stops here.
        /// </summary>
        private bool CanNotUseAnotherChance()
        {
            return secondChanceUsed && !featureChecker.IsUnlimitedAnotherChanceEnabled();
        }

        private void ShowSecondOrAnotherChance()
        {
            // Drops any earlier question lookup so a late result cannot open a second popup.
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

        /// <summary>
        /// Offers the group's second-chance question; it reads SecondChanceQuestion.Value, so the
        /// group must have one.
        /// </summary>
        private void ShowSecondChance()
        {
            PresentAnotherChancePopUp(() =>
                PresentAnotherChanceQuestion(GetSecondChanceQuestionFromGame().Value));
        }

        /// <summary>
        /// Looks up a question in the default question's category and game language while the
        /// loader shows, and opens the popup only when the lookup returns a question.
        /// </summary>
        private void ShownAnotherChance()
        {
            Loader.Presentation.Loader.ShowLoading(
                findQuestion.Execute(GetDefaultQuestionFromGame().Category, gameLanguage),
                loader)
                .Subscribe(maybeQuestion =>
                    maybeQuestion.Do(PresentAnotherChancePopUp()))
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
        /// Wraps the popup in an Action&lt;Question&gt; so it can be passed to Maybe.Do for the
        /// found question.
        /// </summary>
        private Action<Question> PresentAnotherChancePopUp()
        {
            return question =>
                PresentAnotherChancePopUp(() => PresentAnotherChanceQuestion(question));
        }

        private void PresentAnotherChancePopUp(Action presentQuestion)
        {
            // The question is shown only when the popup result is Used; any other result leaves
            // the rate stage in place.
            anotherChancePresenter
                .Present(
                    Placement.ClassicGame,
                    tryToUseAnotherChanceByGold.Execute,
                    PresentShopPopUp
                )
                .Where(result => result == Result.Used)
                .Subscribe(_ => { presentQuestion(); })
                .AddTo(subscriptions);
        }

        /// <summary>
        /// The rate listener is disposed first so a rating tap cannot advance the game while the
        /// new question is open; this needs a rate listener from an earlier rate stage.
        /// </summary>
        public virtual void PresentAnotherChanceQuestion(Question question)
        {
            rateSubscription.Dispose();
            questionState.AnotherChance();
            currentQuestion = question;
            questionState.EnableAllAnswers();
            PresentQuestion();
            RefreshPowerUps();
        }

        /// <summary>
        /// Opens the shop and resets OnGameFinished so the shop is not opened again at the next
        /// rate stage.
        /// </summary>
        private void PresentShopPopUp()
        {
            classicModeShopPopupGateway.ShowShopPopup();

            OnGameFinished = () => { };
        }

        /// <summary>
        /// The banner is hidden, then the next step is fetched behind the loader and handed to the
        /// navigator.
        /// </summary>
        private void RateQuestion(QuestionRate rate, bool isCorrectGuess, QuestionType questionType)
        {
            view.ToggleBanner(false);

            Loader.Presentation.Loader.ShowLoading(
                getNextStep.Execute(gameId, rate, isCorrectGuess, questionType),
                loader)
                .Subscribe(navigator.OnGameAdvanced)
                .AddTo(subscriptions);
        }

        /// <summary>
        /// With the popup disabled, time-up is recorded at once; with it enabled, the purchase
        /// check runs first and its outcome picks extra time or the rate stage.
        /// </summary>
        private void OfferExtraTime()
        {
            if (!powerUpsWidgetPresenter.IsExtraTimePopUpEnabled())
            {
                TimeUpAndTransitionToRate();
                return;
            }

            var extraTimeResolver = ShowExtraTimePopup(canBuyExtraTime());

            var disposable = extraTimeResolver.Subscribe(didBuy =>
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

            subscriptions.Add(disposable);
        }

        /// <summary>
        /// The state changes at once; the time from the extraTime action is set in the view only
        /// after the extra-time animation emits.
        /// </summary>
        private void GiveExtraTime()
        {
            questionState.ExtraTime();

            view.PlayExtraTime()
                .Subscribe(_ =>
                {
                    view.UpdateTime(extraTime(currentQuestion.Category, stepType));
                    view.SetAnswersStates(questionState.Answers);
                    RefreshPowerUps();
                });
        }

        /// <summary>
        /// If the tutorial handles the event, the correct answer is submitted and shown as correct;
        /// otherwise time-up is recorded and the question is rated as incorrect.
        /// </summary>
        private void TimeUpAndTransitionToRate()
        {
            var result = DoPublish(new GuessEvent(currentQuestion.CorrectAnswer, false))
                .Do(handled =>
                {
                    if (handled)
                    {
                        var inTutorialResult =
                            DoGuess(gameId, currentQuestion, currentQuestion.CorrectAnswer, stepType);
                        subscriptions.Add(AdvanceCorrect(inTutorialResult));
                        return;
                    }
                    DoTimeUp();
                    TransitionToRate(false, currentQuestion.QuestionType);
                }).Subscribe();
            subscriptions.Add(result);
        }

        /// <summary>
        /// The another-chance flag is read before UpdateSecondChanceUsed, so time-up on the
        /// second-chance question itself reports false and only then sets the flag.
        /// </summary>
        private void DoTimeUp()
        {
            timeUp(gameId, currentQuestion, stepType, IsAnotherChance());
            UpdateSecondChanceUsed();
        }

        /// <summary>
        /// For the same reason, a guess on the second-chance question sends false and sets the flag
        /// afterwards; for example, a wrong answer there sends false, then TransitionToRate sees
        /// true and, with unlimited off, offers nothing more.
        /// </summary>
        private GuessResult DoGuess(long gameId, Question currentQuestion, AnswerOrdinal answerOrdinal,
            string stepType)
        {
            var guessResult =
                guess.Execute(
                    gameId,
                    currentQuestion,
                    answerOrdinal,
                    stepType,
                    IsAnotherChance());
            UpdateSecondChanceUsed();

            return guessResult;
        }

        private IObservable<bool> ShowExtraTimePopup(PaymentReceipt paymentReceipt)
        {
            // A failed receipt gives false at once without showing the popup, so it is handled the
            // same as declining.
            return paymentReceipt.Succeed() ? view.ShowExtraTimePopup(paymentReceipt) : Observable.Return(false);
        }

        private void HandleNotEnoughCurrency()
        {
            view.ShowNotEnoughGold();
            OnGameFinished = PresentShopPopUp;
        }

        private IObservable<bool> DoPublish(TutorialEvent @event)
        {
            return tutorialEventPublisher.DoPublish(@event);
        }

        /// <summary>
        /// Resets the flag and drops pending lookups first, then hides views and handlers, and last
        /// disposes every feedback, rate and popup subscription.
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
        /// Reports the concrete view type that goes with this presenter.
        /// </summary>
        public Type GetViewType()
        {
            return typeof(UnityQuestionView);
        }

        /// <summary>
        /// Wires view guesses, time-up and the three power-up taps to this presenter; call
        /// RemoveListeners first to avoid duplicates, as PresentQuestion does.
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
