/*
 * Decides the state of the item-request button: locked with a countdown until a new request is
 * allowed, unlocked when the wait is zero. The remaining time is read from
 * GetRemainingTimeToNewItemRequest on resume, after each change event and after a successful
 * creation. EvaluateCurrentState then either unlocks the button at once or starts a countdown that
 * ticks every second and unlocks the button when it completes. A press while unlocked creates a
 * request with a timeout, and a press while locked shows a wait toast. Pause and destroy drop the
 * tracked subscriptions, and resume rebuilds them.
 */
using System;
using System.Linq;
using Garvotor.I18n;
using Garvotor.Presentation.Views.Toasts;
using ItemRequests.Core;
using ItemRequests.Core.Actions;
using ItemRequests.Core.Domain;
using ItemRequests.Core.Events;
using UniRx;

namespace ItemRequests.Presentation.Buttons
{
    public class ItemRequestButtonPresenter
    {
        /// <summary>
        /// Milliseconds allowed for a creation call before Timeout fails it into
        /// OnCreateItemRequestError.
        /// </summary>
        private const int CreationTimeOut = 5000;
        private readonly ItemRequestButtonView view;
        private readonly I18nTexts i18NTexts;
        private readonly CreateItemRequest createItemRequest;
        private readonly GetRemainingTimeToNewItemRequest getRemainingTimeToNewItemRequest;
        private readonly IObservable<ItemRequestRemainingTimeChangedEvent> itemRequestRemainingTimeChangedEventObservable;
        private readonly IObserver<AnalyticsEvent> analyticsObserver;
        private readonly IScheduler scheduler;
        private readonly IScheduler mainThread;
        private readonly IToast toast;
        
        /// <summary>
        /// DisposeSubscriptions replaces this with a fresh instance, so references to it must not
        /// be cached.
        /// </summary>
        private CompositeDisposable disposables = new CompositeDisposable();
        private Func<IObservable<string[]>> getMembers;
        /// <summary>
        /// True only in the active state; decides whether a press creates a request or shows the
        /// wait toast.
        /// </summary>
        private bool unlockedButton;
        private IDisposable countDownSubscription;

        public ItemRequestButtonPresenter(ItemRequestButtonView view, I18nTexts i18NTexts, CreateItemRequest createItemRequest, GetRemainingTimeToNewItemRequest getRemainingTimeToNewItemRequest, IObservable<ItemRequestRemainingTimeChangedEvent> itemRequestRemainingTimeChangedEventObservable, IScheduler scheduler, IToast toast, IObserver<AnalyticsEvent> analyticsObserver, IScheduler mainThread)
        {
            this.view = view;
            this.i18NTexts = i18NTexts;
            this.createItemRequest = createItemRequest;
            this.getRemainingTimeToNewItemRequest = getRemainingTimeToNewItemRequest;
            this.itemRequestRemainingTimeChangedEventObservable = itemRequestRemainingTimeChangedEventObservable;
            this.scheduler = scheduler;
            this.toast = toast;
            this.analyticsObserver = analyticsObserver;
            this.mainThread = mainThread;
        }


        public void Init()
        {
            // With exactly one configured item, that item's own text key is used; with none or
            // several, a generic key is used.
            var itemRequestTextId = Configuration.ItemResourcesList.Count == 1
                ? Configuration.ItemResourcesList.ElementAt(0).RequestItemKey
                : "TID_clan_item_request";
            var requestItemText = i18NTexts.GetText(itemRequestTextId);            
            view.SetMessage(requestItemText);
            
            // The button starts locked until the first remaining-time check reports zero.
            unlockedButton = false;
            view.DisableButton();
        }

        public void OnButtonPressed()
        {
            if (unlockedButton)
            {
                CreateItemRequest();
                return;
            }

            NotifyWaitingState();
        }

        private void NotifyWaitingState()
        {
            var waitText = Configuration.ItemResourcesList.Count == 1
                ? Configuration.ItemResourcesList.ElementAt(0).ToastRequestWait
                : "TID_clan_request_wait_item";
            toast.Show(i18NTexts.GetText(waitText));
        }

        private void CreateItemRequest()
        {
            // Clicking is turned off before the request is sent, so a second press cannot start
            // another creation. Success reloads the remaining time through AddSubscriptions, and
            // that path turns clicking back on. Any failure, including the timeout, goes to
            // OnCreateItemRequestError. ObserveOn moves both outcomes to the main thread before
            // they touch the view.
            Configuration
                .ItemRequestParamsProvider.Invoke()
                .Do(_ => { view.DisableButtonComponent(); }).Do(p => analyticsObserver.OnNext(ConversionCreateItemRequestAnalyticEvent.Create(p.ItemId, p.Tag)))
                .SelectMany(
                    paramsProvider => createItemRequest.Execute(paramsProvider.ItemId, paramsProvider.Members, paramsProvider.Tag).Timeout(TimeSpan.FromMilliseconds(CreationTimeOut))
                ).ObserveOn(mainThread)
                .Subscribe(
                    _ =>
                    {
                        SetInactiveState();
                        AddSubscriptions();
                    }, OnCreateItemRequestError);
        }

        private void EvaluateCurrentState(TimeSpan remaining)
        {
            view.EnableButtonComponent();
            // Only an exact zero unlocks the button at once. Any positive wait, even 500 ms, runs
            // the countdown: count truncates to 0, one tick shows 00:00:00, and completion unlocks
            // the button.
            if (TimeSpan.Zero.Equals(remaining))
                SetActiveState();
            else
            {
                SetInactiveState();
                InitCountDown(remaining);
            }
        }

        private void SetInactiveState()
        {
            unlockedButton = false;
            view.DisableButton();
            view.ShowRemainingTime();
        }

        private void InitCountDown(TimeSpan timeSpan)
        {
            // Trace for 3 seconds: count is 3; StartWith emits at once and Take(4) lets three
            // interval ticks through, so Select shows 3, 2, 1, 0 one second apart, and completion
            // then calls SetActiveState. Negative spans are clamped to 0.
            var count = Math.Max((int) timeSpan.TotalSeconds, 0);

            // The previous countdown is taken out of the composite before a new one starts.
            if (countDownSubscription != null)
                disposables.Remove(countDownSubscription);
            countDownSubscription = Observable.Interval(TimeSpan.FromSeconds(1), scheduler)
                .StartWith(count).Take(count + 1)
                .Select(_ => count--)
                .Subscribe(view.UpdateRemainingTime, SetActiveState);
            disposables.Add(countDownSubscription);
        }

        private void SetActiveState()
        {
            unlockedButton = true;
            view.HideRemainingTime();
            view.EnableButton();
        }

        private void OnCreateItemRequestError(Exception exception)
        {
            // Unlocks the button after a failed creation so the user can press it again.
            SetActiveState();
        }

        private void DisposeSubscriptions()
        {
            if (!disposables.IsDisposed)
            {
                disposables.Dispose();
            }

            // A disposed CompositeDisposable disposes anything added to it later straight away, so
            // a new one is needed before AddSubscriptions can track anything.
            disposables = new CompositeDisposable();
        }

        public void OnDestroy()
        {
            DisposeSubscriptions();
        }

        public void OnPause()
        {
            // Pausing stops the countdown and the change listener; OnResume queries the remaining
            // time again.
            DisposeSubscriptions();
        }

        public void OnResume()
        {            
            AddSubscriptions();
        }

        private void AddSubscriptions()
        {
            // Clearing first keeps repeated resumes from stacking listeners or countdowns.
            DisposeSubscriptions();
            UpdateRemainingTimeToNewItemRequest();
            disposables.Add(itemRequestRemainingTimeChangedEventObservable.Subscribe(_ => UpdateRemainingTimeToNewItemRequest()));
        }

        private void UpdateRemainingTimeToNewItemRequest()
        {
            // The action reports milliseconds, which are converted to a TimeSpan before
            // evaluation.
            getRemainingTimeToNewItemRequest.Execute()
                .Select(millis => TimeSpan.FromMilliseconds(millis))
                .Subscribe(
                    EvaluateCurrentState
                );
        }
    }
}
