/*
 * Tracks the lives refill countdown between server syncs. SetRefillData receives the counts and
 * timing from a sync, stores the seconds until the next life, and schedules a local notification
 * for when lives will be full. It also starts a per-frame timer that re-runs SynchronizeLives once
 * the next life is due and then raises OnLivesRefill. That sync calls SetRefillData again, which
 * replaces the timer, so the countdown keeps renewing for as long as the server sends a next
 * refill time. The synchronizeLives field is assigned from outside after construction and must be
 * set before the timer fires or ReactToSpentLife runs.
 */
using System;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Notifications.Core;
using Garvotor.Translation;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.Inventory.Core.Domain
{
    public class LivesRefillService
    {
        public SynchronizeLives synchronizeLives;

        private readonly LocalNotificationsService localNotificationsService;
        private readonly Translator translator;
        private readonly Action addOneLife;

        private IDisposable refillTimerSubscription;
        /// <summary>
        /// Set on every SetRefillData when the current lives are at or above the limit, and read
        /// only by ReactToSpentLife.
        /// </summary>
        private bool livesAreFull;

        public virtual event Action OnLivesRefill = delegate { };

        protected LivesRefillService()
        {
        }

        public LivesRefillService(LocalNotificationsService localNotificationsService, Translator translator)
        {
            this.localNotificationsService = localNotificationsService;
            this.translator = translator;
        }

        private Maybe<int> secondsUntilRefill = Maybe<int>.Nothing;

        public virtual Maybe<int> GetSecondsUntilNextRefill()
        {
            return secondsUntilRefill;
        }

        /// <summary>
        /// When secondsUntilRefill is Nothing, neither a notification is scheduled nor a new timer
        /// started.
        /// </summary>
        public void SetRefillData(int currentLives, int livesLimit, int secondsBetweenRefills,
            Maybe<int> secondsUntilRefill)
        {
            this.secondsUntilRefill = secondsUntilRefill;
            livesAreFull = currentLives >= livesLimit;
            var secondsUntilFullLives =
                CalculateSecondsUntilFullLives(currentLives, livesLimit, secondsUntilRefill, secondsBetweenRefills);

            secondsUntilFullLives.Do(ScheduleFullRefillLocalNotification);
            secondsUntilRefill.Do(StartRefillTimer);
        }

        /// <summary>
        /// Example: 2 of 5 lives, the next life in 120 s and 300 s between lives gives 120 + 300 ×
        /// (3 − 1) = 720 s until full.
        /// </summary>
        private static Maybe<int> CalculateSecondsUntilFullLives(int currentLives, int livesLimit,
            Maybe<int> secondsUntilNextRefill, int secondsBetweenRefills)
        {
            return secondsUntilNextRefill.Select(nextRefill =>
            {
                var lifeSlotsWithoutCostantRefill = livesLimit - currentLives;
                var fullRefilSeconds = nextRefill + secondsBetweenRefills * (lifeSlotsWithoutCostantRefill - 1);
                return fullRefilSeconds;
            });
        }

        /// <summary>
        /// Disposing the previous subscription keeps one timer at a time. The due time is checked
        /// against the wall clock on each frame, and First stops the check after the first match.
        /// </summary>
        private void StartRefillTimer(int remainingSeconds)
        {
            refillTimerSubscription?.Dispose();
            var finishTime = DateTime.Now.AddSeconds(remainingSeconds);

            refillTimerSubscription = Observable.EveryUpdate()
                .Where(_ => DateTime.Now >= finishTime)
                .First()
                // The sync runs on its own subscription: its answer restarts this timer, which would cut it.
                .Subscribe(_ => synchronizeLives.Execute().Subscribe(__ => OnLivesRefill.Invoke()));
        }

        /// <summary>
        /// The notification text comes from the translator, so it follows the current language when
        /// scheduled.
        /// </summary>
        private void ScheduleFullRefillLocalNotification(int secondsFromNow)
        {
            localNotificationsService.Schedule(secondsFromNow, "FullRefill", translator.Translate("TID_lives_fill"));
        }

        /// <summary>
        /// Re-syncs only if the last refill data showed lives at or above the limit. That sync's
        /// SetRefillData can then start a refill timer. The subscription disposes itself when the
        /// sync completes.
        /// </summary>
        public virtual void ReactToSpentLife()
        {
            IDisposable spentLifeSubscription = null;
            if (livesAreFull)
            {
                spentLifeSubscription = synchronizeLives.Execute()
                    .Subscribe(_ => { }, () => spentLifeSubscription.Dispose());
            }
        }
    }
}
