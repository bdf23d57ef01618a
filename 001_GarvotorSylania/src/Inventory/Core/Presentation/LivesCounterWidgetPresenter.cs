/*
 * Builds and drives the lives counter view. The factory passes the translator to the view and
 * creates a presenter, whose constructor hides the view until Present shows the current lives.
 * Present then picks one timer mode: VIP infinite lives show the full state, an active lives pass
 * counts down to the pass expiry, and otherwise the presenter listens to the refill service and
 * counts down to the next refill, or shows full when none is pending. Timer subscriptions also go
 * into the caller's disposer, and Dispose stops the latest timer and detaches the refill handler.
 */
using System;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Actions.Messages;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Translation;
using Functional.Maybe;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Inventory.Core.Presentation
{
    public class LivesCounterWidgetFactory
    {
        private readonly GetCurrency getCurrencyAction;
        private readonly Translator translator;
        private readonly LivesRefillService livesRefillService;
        private readonly SynchronizeInventory synchronizeInventory;

        /// <summary>
        /// Leaves every dependency null; a subclass built this way can override the virtual Create.
        /// </summary>
        protected LivesCounterWidgetFactory()
        {
        }

        public LivesCounterWidgetFactory(
            GetCurrency getCurrencyAction,
            LivesRefillService livesRefillService,
            SynchronizeInventory synchronizeInventory,
            Translator translator)
        {
            this.getCurrencyAction = getCurrencyAction;
            this.livesRefillService = livesRefillService;
            this.synchronizeInventory = synchronizeInventory;
            this.translator = translator;
        }

        public virtual LivesCounterWidgetPresenter Create(LivesCounterWidget view, Utilities.Rx.Disposer disposer)
        {
            // SetUp runs before the presenter is built, so the translator is in place before the
            // first Show.
            view.SetUp(translator);
            return new LivesCounterWidgetPresenter(view, getCurrencyAction, livesRefillService, disposer);
        }
    }

    public class LivesCounterWidgetPresenter
    {
        private readonly LivesCounterWidget view;

        private readonly SynchronizeInventory synchronizeInventory;
        private readonly LivesRefillService livesRefillService;
        private readonly Func<Currency, int> getCurrency;
        private readonly Utilities.Rx.Disposer subscriptions;
        /// <summary>
        /// Starts as an empty disposer so Dispose can run before any timer starts without a null
        /// reference; each StartTimer replaces it, so it always holds only the most recent timer.
        /// </summary>
        private IDisposable timerSubscription = new Utilities.Rx.Disposer();

        protected LivesCounterWidgetPresenter()
        {
        }

        public LivesCounterWidgetPresenter(
            LivesCounterWidget widget,
            GetCurrency getCurrencyAction,
            LivesRefillService livesRefillService,
            Utilities.Rx.Disposer disposer)
        {
            view = widget;
            subscriptions = disposer;
            // Binds the action's Execute method, so each later count reads the inventory at the
            // moment it is needed.
            getCurrency = getCurrencyAction.Execute;
            this.livesRefillService = livesRefillService;
            // The view stays hidden until Present calls UpdateLivesCounter, which calls Show.
            view.Hide();
        }

        public virtual void Present(bool vipInfiniteLives, Maybe<ConsumablePass> livesPass)
        {
            UpdateLivesCounter();
            // Infinite mode shows when either VIP or a pass applies; VIP is checked first below,
            // so a pass is not used when both are set.
            view.ToggleInfiniteLives(vipInfiniteLives || livesPass.HasValue);

            if (vipInfiniteLives)
            {
                SetTimerFull();
            }
            else if (livesPass.HasValue)
            {
                livesPass.Do(PrepareLivesWithPass);
            }
            else
            {
                // Only this path subscribes to refills. Each call down this path adds OnRefill
                // once more, and Dispose removes it once.
                livesRefillService.OnLivesRefill += OnRefill;
                UpdateLivesTimer(livesRefillService.GetSecondsUntilNextRefill());
            }
        }

        private void PrepareLivesWithPass(ConsumablePass pass)
        {
            view.ToggleInfiniteLives(true);

            // Divides by 1000, so this value is whole seconds, e.g. 90500 ms
            // gives 90.
            var remainingSeconds = (int) (pass.RemainingMillisToExpire / 1000);

            // Wrapped as a present value, so a pass always starts a countdown, even when it has 0
            // seconds left.
            UpdateLivesTimer(remainingSeconds.ToMaybe());
        }

        /// <summary>
        /// Raised by the refill service: rereads the lives count, then restarts the countdown for
        /// the next refill, or shows full when the service reports no refill pending.
        /// </summary>
        private void OnRefill()
        {
            UpdateLivesCounter();
            UpdateLivesTimer(livesRefillService.GetSecondsUntilNextRefill());
        }

        private void UpdateLivesCounter()
        {
            int currentLimitOfLives = getCurrency(Currency.Lives);
            view.Show(currentLimitOfLives);
        }

        private void UpdateLivesTimer(Maybe<int> remainingTime)
        {
            // A value starts a countdown of that many seconds; Nothing means no refill is pending,
            // and the view shows full.
            remainingTime
                .Do(StartTimer)
                .DoWhenAbsent(SetTimerFull);
        }

        private void StartTimer(int secondsToFinish)
        {
            // Subscribing is what runs the view's timer, and its emitted ints are ignored. The
            // subscription is stored in this field and also in the shared disposer, so either
            // Dispose or disposing the caller's disposer ends it.
            timerSubscription = view.StartTimer(secondsToFinish).Subscribe();
            subscriptions.Add(timerSubscription);
        }

        private void SetTimerFull()
        {
            view.SetFull();
        }

        public void Dispose()
        {
            // Disposes only the latest timer; earlier timers remain in the shared disposer.
            timerSubscription.Dispose();
            livesRefillService.OnLivesRefill -= OnRefill;
        }

        public virtual void PresentFromOutOfLives()
        {
            // Runs Present with no VIP and no pass, which forces the refill countdown path.
            Present(false, Maybe<ConsumablePass>.Nothing);
        }
    }
}
