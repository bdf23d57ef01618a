/*
 * Runs one classic-mode question round. Opening the view with a question group starts guessing on
 * the group's default question, or on its backup when an image question has no image loaded. It
 * then emits the question and a 20-second timer and subscribes to the guess, time-up, skip, rate
 * and power-up-failure streams. A wrong guess or a time-up can lead to an another-chance question.
 * A right guess, a tutorial answer or a lost game asks for a rating, which goes to GetNextStep
 * with the guess outcome to drive navigation. Hiding the view disposes all subscriptions.
 */
using System;
using Garvotor.Sylania.ClassicMode.Core.Actions;
using Garvotor.Sylania.ClassicMode.Presentation.Navigation;
using Garvotor.Sylania.Loader.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.QuestionDisplay.Core;
using Garvotor.Sylania.Questions.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Tutorial.Presentation.Events;
using Garvotor.Sylania.ClassicMode.Core;
using Garvotor.Utilities.Rx;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.ClassicMode.Presentation
{
    class ClassicModeQuestionPresenter
    {
        /// <summary>
        /// Delay before acting on a guess or time-up. ExecuteAfterWait uses it unless given another
        /// value, as SkipQuestion does with 0.2 seconds.
        /// </summary>
        private const float SecondsToWaitAfterGuessing = 1f;
        private const int SecondsToAnswer = 20;

        private readonly ClassicQuestionView view;
        private readonly StartGuessing startGuessing;
        private readonly Guess guess;
        private readonly TimeUp timeUp;
        private readonly GetNextStep getNextStep;
        private readonly TutorialEventPublisher tutorialEventPublisher;
        private readonly Disposer subscriptions = new Disposer();
        /// <summary>
        /// Kept apart from subscriptions so that a new another-chance request can drop the previous
        /// one without removing the event listeners.
        /// </summary>
        private readonly Disposer anotherChanceSubscriptions = new Disposer();
        private readonly IObserver<NewQuestion> newQuestionEmitter;
        private readonly ClassicQuestionNavigator navigator;
        private readonly LoaderView loader;
        private readonly ClassicAnotherChanceService classicAnotherChanceService;
        private readonly IObserver<int> startTimerEmitter;
        private readonly IObserver<Unit> requestRateEmitter;
        private readonly IObservable<RateResult> rateResultReceiver;
        private readonly IObservable<AnswerOrdinal> correctGuessReceiver;
        private readonly IObserver<AnswerOrdinal> correctGuessEmitter;
        private readonly IObservable<IncorrectGuess> incorrectGuessReceiver;
        private readonly IObservable<Unit> timeUpReceiver;
        private readonly IObservable<Unit> skipReceiver;
        private readonly IObservable<Unit> powerUpUseFailedReceiver;
        private readonly IScheduler rxScheduler;

        private Core.Actions.Messages.QuestionGroup currentQuestionGroup;
        private Question currentQuestion;
        private long gameId;
        private string gameLanguage;
        private string stepType;
        /// <summary>
        /// True once an another-chance question is shown. It is passed to every Guess and TimeUp
        /// call and cleared when a new round opens.
        /// </summary>
        private bool wasAnotherChanceUsed;
        /// <summary>
        /// Set by RequestRate and read when the rating arrives, so the rate request has to come
        /// before the rating result.
        /// </summary>
        private bool hasGuessedRight;
        /// <summary>
        /// Run at every RequestRate. It starts as a no-op and becomes an open-shop call after a
        /// power-up use fails.
        /// </summary>
        private Action shopCallback = () => { };

        public ClassicModeQuestionPresenter(
            ClassicQuestionView view,
            StartGuessing startGuessing,
            Guess guess,
            TimeUp timeUp,
            GetNextStep getNextStep,
            TutorialEventPublisher tutorialEventPublisher,
            ClassicQuestionNavigator navigator,
            LoaderView loader,
            ClassicAnotherChanceService classicAnotherChanceService,
            IObserver<NewQuestion> newQuestionEmitter,
            IObserver<int> startTimerEmitter,
            IObserver<Unit> requestRateEmitter,
            IObservable<RateResult> rateResultReceiver,
            IObservable<AnswerOrdinal> correctGuessReceiver,
            IObserver<AnswerOrdinal> correctGuessEmitter,
            IObservable<IncorrectGuess> incorrectGuessReceiver,
            IObservable<Unit> timeUpReceiver,
            IObservable<Unit> skipReceiver,
            IObservable<Unit> powerUpUseFailedReceiver,
            IScheduler rxScheduler)
        {
            this.view = view;
            this.startGuessing = startGuessing;
            this.guess = guess;
            this.timeUp = timeUp;
            this.getNextStep = getNextStep;
            this.tutorialEventPublisher = tutorialEventPublisher;
            this.newQuestionEmitter = newQuestionEmitter;
            this.navigator = navigator;
            this.loader = loader;
            this.classicAnotherChanceService = classicAnotherChanceService;
            this.startTimerEmitter = startTimerEmitter;
            this.requestRateEmitter = requestRateEmitter;
            this.rateResultReceiver = rateResultReceiver;
            this.correctGuessReceiver = correctGuessReceiver;
            this.correctGuessEmitter = correctGuessEmitter;
            this.incorrectGuessReceiver = incorrectGuessReceiver;
            this.timeUpReceiver = timeUpReceiver;
            this.skipReceiver = skipReceiver;
            this.powerUpUseFailedReceiver = powerUpUseFailedReceiver;
            this.rxScheduler = rxScheduler;

            view.OnShow += PresentQuestion;
            view.OnRateResumed += ResumeRate;
            view.OnHide += Dispose;
        }

        private void PresentQuestion(Core.Actions.Messages.QuestionGroup questionGroup, long gameId, string stepType, string gameLanguage)
        {
            this.gameId = gameId;
            this.gameLanguage = gameLanguage;
            this.stepType = stepType;
            currentQuestionGroup = questionGroup;
            // Cleared so that a shop popup scheduled in an earlier round does not open in this
            // one.
            shopCallback = () => { };

            view.ToggleBanner(false);

            // Listeners added here stay until the view's OnHide calls Dispose.
            ListenEvents();
            ClearAnotherChanceUsage();
            classicAnotherChanceService.Prepare(false);
            ShowQuestion(GetDefaultQuestionOrBackupIfNecessary(questionGroup));
        }

        /// <summary>
        /// Re-enters a round at the rating step. It restores the game state and listeners, re-emits
        /// the question without power-ups and with no timer or StartGuessing call, and requests a
        /// rating with the given correctness.
        /// </summary>
        private void ResumeRate(Question question, long gameId, string stepType, bool isCorrect)
        {
            this.gameId = gameId;
            this.stepType = stepType;
            currentQuestion = question;
            ListenEvents();
            EmitNewQuestion(question, false);
            RequestRate(isCorrect);
        }

        private void ListenEvents()
        {
            correctGuessReceiver.Subscribe(CorrectGuess).AddTo(subscriptions);
            incorrectGuessReceiver.Subscribe(IncorrectGuess).AddTo(subscriptions);
            timeUpReceiver.Subscribe(_ => TimeUp()).AddTo(subscriptions);
            rateResultReceiver.Subscribe(OnQuestionRated).AddTo(subscriptions);
            skipReceiver.Subscribe(_ => SkipQuestion()).AddTo(subscriptions);
            powerUpUseFailedReceiver.Subscribe(_ => ScheduleShopOpening()).AddTo(subscriptions);
        }

        private void ClearAnotherChanceUsage()
        {
            wasAnotherChanceUsed = false;
        }

        private void ShowQuestion(Question newQuestion, bool allowPowerups = true)
        {
            currentQuestion = newQuestion;
            // StartGuessing runs before the question and the timer are emitted.
            startGuessing.Execute(newQuestion.Id);
            EmitNewQuestion(newQuestion, allowPowerups);
            EmitStartTimer();
        }

        private void EmitNewQuestion(Question newQuestion, bool allowPowerups)
        {
            var presentableQuestion = allowPowerups ?
                NewQuestion.WithPowerups(newQuestion, GameMode.CLASSIC) :
                NewQuestion.WithoutPowerups(newQuestion, GameMode.CLASSIC);

            newQuestionEmitter.OnNext(presentableQuestion);
        }

        private void EmitStartTimer()
        {
            startTimerEmitter.OnNext(SecondsToAnswer);
        }

        private static Question GetDefaultQuestionOrBackupIfNecessary(Core.Actions.Messages.QuestionGroup aQuestionGroup)
        {
            var defaultQuestion = aQuestionGroup.DefaultQuestion;
            // The backup is read with Value, so the group must carry one whenever the default is
            // an image question without a loaded image. For example, an unloaded image question
            // gives the backup, while a text question gives the default.
            return ShouldUseBackup(defaultQuestion) ? aQuestionGroup.BackupQuestion.Value : defaultQuestion;
        }

        private static bool ShouldUseBackup(Question question)
        {
            return question.IsImageType() && !question.HasImageLoaded();
        }

        private void CorrectGuess(AnswerOrdinal answerOrdinal)
        {
            // The guess result is not used here. After the wait, a GuessEvent for the chosen
            // answer is published with true, and its completion requests a rating as correct.
            guess.Execute(gameId, currentQuestion, answerOrdinal, stepType, wasAnotherChanceUsed);

            ExecuteAfterWait(() => DoPublish(new GuessEvent(answerOrdinal, true)).SubscribeToCompletion(() =>
            {
                RequestRate(true);
            }));
        }

        private void IncorrectGuess(IncorrectGuess incorrectGuess)
        {
            var result = guess.Execute(gameId, currentQuestion, incorrectGuess.Guess, stepType, wasAnotherChanceUsed);

            ExecuteAfterWait(() => HandleIncorrectGuess(incorrectGuess, result));
        }

        private void HandleIncorrectGuess(IncorrectGuess incorrectGuess, GuessResult result)
        {
            // In the tutorial a wrong answer still ends the round with a correct rating request.
            // Outside it, another chance is sought once publishing completes.
            if (result.IsTutorial)
            {
                DoPublish(new GuessEvent(incorrectGuess.CorrectAnswer, false)).SubscribeToCompletion(() => RequestRate(true));
            }
            else
            {
                DoPublish(new GuessEvent(incorrectGuess.CorrectAnswer, true)).SubscribeToCompletion(PrepareAnotherChance);
            }
        }

        private void TimeUp()
        {
            // The published event's bool result decides the outcome. True re-emits the correct
            // answer on the correct-guess emitter. False records the time-up and seeks another
            // chance.
            ExecuteAfterWait(() => DoPublish(new GuessEvent(currentQuestion.CorrectAnswer, false))
                .Do(HandleTimeUp)
                .Subscribe());
        }

        private void HandleTimeUp(bool handled)
        {
            if (handled)
            {
                correctGuessEmitter.OnNext(currentQuestion.CorrectAnswer);
            }
            else
            {
                timeUp.Execute(gameId, currentQuestion, stepType, wasAnotherChanceUsed);
                PrepareAnotherChance();
            }
        }

        private void SkipQuestion()
        {
            // Shows the group's power-up question without power-ups after 0.2 seconds.
            // ShowQuestion restarts guessing and the timer.
            ExecuteAfterWait(() => { ShowQuestion(currentQuestionGroup.PowerUpQuestion, false); }, 0.2f);
        }

        private void OnQuestionRated(RateResult rateResult)
        {
            QuestionRate questionRate = MapRateResultToClassicQuestionRate(rateResult);
            SendGuesses(hasGuessedRight, questionRate);
        }

        private void SendGuesses(bool isCorrect, QuestionRate questionRate)
        {
            // The loader shows while the next step loads. The subscription joins subscriptions, so
            // hiding the view drops it.
            getNextStep.Execute(gameId, questionRate, isCorrect, currentQuestion.QuestionType)
                .ShowLoading(loader)
                .Do(_ => view.ToggleBanner(false))
                .Do(navigator.OnGameAdvanced)
                .Subscribe()
                .AddTo(subscriptions);
        }

        private void RequestRate(bool correctGuess)
        {
            hasGuessedRight = correctGuess;
            requestRateEmitter.OnNext(Unit.Default);
            view.ToggleBanner(true);
            // Runs after the banner is shown, so a scheduled shop popup opens over the rating
            // step.
            shopCallback();
        }

        private void PrepareAnotherChance()
        {
            // Drops any earlier another-chance request before the new one is subscribed.
            anotherChanceSubscriptions.Dispose();
            classicAnotherChanceService.TryToGetAnotherQuestion(currentQuestionGroup, gameLanguage).Subscribe(OnAnotherChanceResult).AddTo(anotherChanceSubscriptions);           
        }

        private void OnAnotherChanceResult(Maybe<Question> maybeQuestion)
        {
            // A returned question becomes the another chance. No question means the game is lost,
            // and the rating is requested as incorrect.
            maybeQuestion.Do(PresentAnotherChanceQuestion)
                .DoWhenAbsent(OnGameLost);
        }

        private void PresentAnotherChanceQuestion(Question question)
        {
            wasAnotherChanceUsed = true;
            classicAnotherChanceService.Prepare(true);
            ShowQuestion(question);
        }

        private void OnGameLost()
        {
            RequestRate(false);
        }

        private IObservable<bool> DoPublish(TutorialEvent tutorialEvent)
        {
            return tutorialEventPublisher.DoPublish(tutorialEvent);
        }

        private void ScheduleShopOpening()
        {
            shopCallback = () => view.OpenShopPopup();
        }

        private void Dispose()
        {
            subscriptions.Dispose();
            anotherChanceSubscriptions.Dispose();
        }

        private static QuestionRate MapRateResultToClassicQuestionRate(RateResult rateResult)
        {
            // The map is rebuilt on each call, and any RateResult other than these three throws
            // KeyNotFoundException.
            var map = new System.Collections.Generic.Dictionary<RateResult, QuestionRate>();
            map.Add(RateResult.Negative, QuestionRate.Negative);
            map.Add(RateResult.Neutral, QuestionRate.Neutral);
            map.Add(RateResult.Positive, QuestionRate.Positive);
            return map[rateResult];
        }

        private void ExecuteAfterWait(Action action, float seconds = SecondsToWaitAfterGuessing) =>
            Wait(seconds).Subscribe(_ => action()).AddTo(subscriptions);

        /// <summary>
        /// With the immediate scheduler no delay is applied, so every waited action runs
        /// synchronously. Any other scheduler waits the given seconds on a timer.
        /// </summary>
        private IObservable<Unit> Wait(float seconds) =>
            rxScheduler == Scheduler.Immediate ?
                Observable.ReturnUnit() :
                Observable.Timer(TimeSpan.FromSeconds(seconds), rxScheduler).AsUnitObservable();
    }
}
