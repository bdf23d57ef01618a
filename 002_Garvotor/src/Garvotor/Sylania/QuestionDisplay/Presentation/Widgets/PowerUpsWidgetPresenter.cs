/*
 * Drives the four power-up buttons (bomb, double guess, extra time, skip) from game-flow streams
 * and reports each use on an output observer. Showing the widget hooks the button clicks and
 * subscribes to the new-question, ready-to-answer, correct-guess, incorrect-guess and time-up
 * streams; hiding it unhooks the clicks and disposes those subscriptions. Each new question stores
 * the question, the game mode and whether power-ups are allowed, and ready-to-answer then enables
 * or disables all buttons from that flag. A click asks the gateway to use the power-up. On success
 * every button is disabled and the matching emitter fires; on failure the widget shows the
 * not-enough-gold message and the failure emitter fires.
 */
using Garvotor.Sylania.QuestionDisplay.Core;
using Garvotor.Sylania.QuestionDisplay.Shared;
using Garvotor.Sylania.QuestionDisplay.UnityDelivery.Widgets.Components;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Utilities.Rx;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.QuestionDisplay.Presentation.Widgets
{
    public class PowerUpsWidgetPresenter
    {
        private readonly PowerUpsWidget widget;
        private readonly PowerUpsGateway powerUpsGateway;
        private readonly IObservable<NewQuestion> newQuestionReceiver;
        private readonly IObservable<Unit> readyToAnswerReceiver;
        private readonly IObservable<AnswerOrdinal> correctGuessReceiver;
        private readonly IObservable<IncorrectGuess> incorrectGuessReceiver;
        private readonly IObservable<Unit> timeUpReceiver;
        private readonly IObserver<BombedAnswers> bombUsedEmitter;
        private readonly IObserver<Unit> skipUsedEmitter;
        private readonly IObserver<Unit> doubleGuessUsedEmitter;
        private readonly IObserver<Unit> extraTimeUsedEmitter;
        private readonly IObserver<Unit> powerUpUseFailedEmitter;
        /// <summary>
        /// Holds the stream subscriptions made in ListenEvents; StopListeningEvents disposes them
        /// when the widget hides.
        /// </summary>
        private readonly Disposer subscriptions = Disposer.Create();

        /// <summary>
        /// Snapshot of the latest NewQuestion. Until the first one arrives, the question is null
        /// and the allowed flag is false, so clicks do nothing and ready-to-answer disables the
        /// buttons.
        /// </summary>
        private Questions.Core.Domain.Question currentQuestion;
        private GameMode currentGameMode;
        private bool powerUpsAllowedInCurrentQuestion;

        public PowerUpsWidgetPresenter(PowerUpsWidget widget, PowerUpsGateway powerUpsGateway, 
            IObservable<NewQuestion> newQuestionReceiver, IObservable<Unit> readyToAnswerReceiver, IObservable<AnswerOrdinal> correctGuessReceiver,
            IObservable<IncorrectGuess> incorrectGuessReceiver, IObservable<Unit> timeUpReceiver, 
            IObserver<BombedAnswers> bombUsedEmitter, IObserver<Unit> doubleGuessUsedEmitter,
            IObserver<Unit> extraTimeUsedEmitter, IObserver<Unit> skipUsedEmitter, IObserver<Unit> powerUpUseFailedEmitter)
        {
            this.widget = widget;
            this.powerUpsGateway = powerUpsGateway;
            this.newQuestionReceiver = newQuestionReceiver;
            this.readyToAnswerReceiver = readyToAnswerReceiver;
            this.correctGuessReceiver = correctGuessReceiver;
            this.incorrectGuessReceiver = incorrectGuessReceiver;
            this.timeUpReceiver = timeUpReceiver;
            this.bombUsedEmitter = bombUsedEmitter;
            this.skipUsedEmitter = skipUsedEmitter;
            this.doubleGuessUsedEmitter = doubleGuessUsedEmitter;
            this.extraTimeUsedEmitter = extraTimeUsedEmitter;
            this.powerUpUseFailedEmitter = powerUpUseFailedEmitter;

            // OnShow handlers run in the order they were added, so ListenEvents subscribes before
            // Present paints the buttons active.
            widget.OnShow += ListenEvents;
            widget.OnHide += StopListeningEvents;
            widget.OnShow += Present;
        }

        private void ListenEvents()
        {
            // Unhooking first means a second OnShow without an OnHide does not attach each click
            // handler twice; removing a handler that was never added does nothing.
            StopListeningEvents();

            widget.OnBombPowerUp += OnBomb;
            widget.OnDoubleGuessPowerUp += OnDoubleGuess;
            widget.OnExtraTime += OnExtraTime;
            widget.OnSkipPowerUp += OnSkip;
            
            newQuestionReceiver.Subscribe(OnNewQuestion).AddTo(subscriptions);
            readyToAnswerReceiver.Subscribe(_ => OnReadyToAnswer()).AddTo(subscriptions);
            // Any guess or time up ends the question's power-up window, so every button is
            // disabled.
            correctGuessReceiver.Subscribe(_ => RefreshAndDisablePowerUps()).AddTo(subscriptions);
            incorrectGuessReceiver.Subscribe(_ => RefreshAndDisablePowerUps()).AddTo(subscriptions);
            timeUpReceiver.Subscribe(_ => RefreshAndDisablePowerUps()).AddTo(subscriptions);
        }

        /// <summary>
        /// Marks all four buttons active without looking at the current question; it runs on show
        /// and when ready-to-answer finds power-ups allowed.
        /// </summary>
        private void Present()
        {
            PrepareBomb(PowerUpButton.State.Active);
            PrepareDoubleGuess(PowerUpButton.State.Active);
            PrepareExtraTime(PowerUpButton.State.Active);
            PrepareSkip(PowerUpButton.State.Active);
        }
        
        private void RefreshAndDisablePowerUps()
        {
            PrepareBomb(PowerUpButton.State.Inactive);
            PrepareDoubleGuess(PowerUpButton.State.Inactive);
            PrepareExtraTime(PowerUpButton.State.Inactive);
            PrepareSkip(PowerUpButton.State.Inactive);
        }

        /// <summary>
        /// Refreshes one button from the gateway. Cost and state are always set, then stock,
        /// infinite and lock are each checked on their own, so a power-up that is both stocked and
        /// locked gets both calls. The other three Prepare methods repeat these steps for their own
        /// power-up.
        /// </summary>
        private void PrepareBomb(PowerUpButton.State state)
        {
            var goldCost = powerUpsGateway.GetGoldCost(PowerUp.Bomb);
            widget.SetBombGoldCost(goldCost);
            widget.SetBombState(state);

            var currencyPowerUp = powerUpsGateway.GetCurrency(PowerUp.Bomb);
            if (currencyPowerUp.HasStock())
                widget.SetBombStock(currencyPowerUp.Stock);
            if (currencyPowerUp.Infinite)
                widget.SetInfiniteBombs();
            if (currencyPowerUp.Locked)
                widget.LockBombFeature();
        }
        
        private void PrepareDoubleGuess(PowerUpButton.State state)
        {
            var goldCost = powerUpsGateway.GetGoldCost(PowerUp.DoubleGuess);
            widget.SetDoubleGuessGoldCost(goldCost);
            widget.SetDoubleGuessState(state);
            
            var currencyPowerUp = powerUpsGateway.GetCurrency(PowerUp.DoubleGuess);
            if (currencyPowerUp.HasStock())
                widget.SetDoubleGuessStock(currencyPowerUp.Stock);
            if (currencyPowerUp.Infinite)
                widget.SetInfiniteDoubleGuess();
            if (currencyPowerUp.Locked)
                widget.LockDoubleGuessFeature();
        }
        
        private void PrepareExtraTime(PowerUpButton.State state)
        {
            var goldCost = powerUpsGateway.GetGoldCost(PowerUp.ExtraTime);
            widget.SetExtraTimeGoldCost(goldCost);
            widget.SetExtraTimeState(state);
            
            var currencyPowerUp = powerUpsGateway.GetCurrency(PowerUp.ExtraTime);
            if (currencyPowerUp.HasStock())
                widget.SetExtraTimeStock(currencyPowerUp.Stock);
            if (currencyPowerUp.Infinite)
                widget.SetInfiniteExtraTime();
            if (currencyPowerUp.Locked)
                widget.LockExtraTimeFeature();
        }
        
        private void PrepareSkip(PowerUpButton.State state)
        {
            var goldCost = powerUpsGateway.GetGoldCost(PowerUp.Skip);
            widget.SetSkipGoldCost(goldCost);
            widget.SetSkipState(state);
            
            var currencyPowerUp = powerUpsGateway.GetCurrency(PowerUp.Skip);
            if (currencyPowerUp.HasStock())
                widget.SetSkipStock(currencyPowerUp.Stock);
            if (currencyPowerUp.Infinite)
                widget.SetInfiniteSkips();
            if (currencyPowerUp.Locked)
                widget.LockSkipFeature();
        }

        /// <summary>
        /// Only records the question; the buttons change later, in OnReadyToAnswer.
        /// </summary>
        private void OnNewQuestion(NewQuestion newQuestion)
        {
            currentQuestion = newQuestion.Question;
            currentGameMode = newQuestion.GameMode;
            powerUpsAllowedInCurrentQuestion = newQuestion.PowerUpsAllowed;
        }
        
        private void OnReadyToAnswer()
        {
            // Before any new question this flag is still false, so the buttons are disabled.
            if (powerUpsAllowedInCurrentQuestion)
                Present();
            else
                RefreshAndDisablePowerUps();
        }
        
        /// <summary>
        /// Uses the question fields set by OnNewQuestion, so a click before any new question is
        /// ignored.
        /// </summary>
        private void OnBomb()
        {
            if (currentQuestion == null)
                return;

            // The gateway returns a Maybe of the bombed answers. With a value, all buttons are
            // disabled and then the answers are emitted; without one, the failure path runs.
            powerUpsGateway.TryToUseBomb(currentQuestion.CorrectAnswer, currentQuestion.Category, currentGameMode)
                .Do(_ => RefreshAndDisablePowerUps())
                .Do(bombUsedEmitter.OnNext)
                .DoWhenAbsent(OnNotEnoughGold);
        }

        private void OnDoubleGuess()
        {
            if (currentQuestion == null)
                return;

            // False means the gateway refused the use, and it is reported the same way as a lack
            // of gold.
            var canBeUsed = powerUpsGateway.TryToUseDoubleGuess(currentQuestion.Category, currentGameMode);

            if (!canBeUsed)
            {
                OnNotEnoughGold();
                return;
            }

            // Buttons are disabled before the emitter fires, so listeners reacting to the use see
            // them already off.
            RefreshAndDisablePowerUps();
            doubleGuessUsedEmitter.OnNext(Unit.Default);
        }
        
        private void OnExtraTime()
        {
            if (currentQuestion == null)
                return;

            var canBeUsed = powerUpsGateway.TryToUseExtraTime(currentQuestion.Category, currentGameMode);

            if (!canBeUsed)
            {
                OnNotEnoughGold();
                return;
            }

            RefreshAndDisablePowerUps();
            extraTimeUsedEmitter.OnNext(Unit.Default);
        }

        private void OnSkip()
        {
            if (currentQuestion == null)
                return;

            var skipped = powerUpsGateway.TryToUseSkip(currentQuestion.Category, currentGameMode);
            
            if (!skipped)
            {
                OnNotEnoughGold();
                return;
            }
            
            RefreshAndDisablePowerUps();
            skipUsedEmitter.OnNext(Unit.Default);
        }

        /// <summary>
        /// Shared failure path for every power-up. Any refused use, whatever the gateway's reason,
        /// shows the not-enough-gold message and fires the failure emitter.
        /// </summary>
        private void OnNotEnoughGold()
        {
            widget.ShowNotEnoughGold();
            powerUpUseFailedEmitter.OnNext(Unit.Default);
        }

        /// <summary>
        /// True unless the extra-time power-up is locked; it asks the gateway on each call instead
        /// of reading cached state.
        /// </summary>
        public virtual bool IsExtraTimePopUpEnabled()
        {
            return !powerUpsGateway.GetCurrency(PowerUp.ExtraTime).Locked;
        }

        /// <summary>
        /// Mirror of ListenEvents; it runs on hide and at the start of each ListenEvents.
        /// </summary>
        private void StopListeningEvents()
        {
            widget.OnBombPowerUp -= OnBomb;
            widget.OnDoubleGuessPowerUp -= OnDoubleGuess;
            widget.OnExtraTime -= OnExtraTime;
            widget.OnSkipPowerUp -= OnSkip;
            
            subscriptions.Dispose();
        }
    }
}
