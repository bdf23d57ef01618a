/*
 * Runs the waiting-for-opponent countdown. After Init, it writes each remaining value onto the
 * view's cancel label. The wait ends either when the countdown completes, which calls
 * view.Expired, or when the player cancels, which calls view.Cancel. The view controls the timing:
 * it calls Init after its fade-in and OnDestroy when it is destroyed. The provider class builds
 * the presenter with the main-thread scheduler and shared services.
 */
using System;
using Almenix.Core.Actions.MatchRequests;
using Almenix.Core.Configurations;
using Almenix.Infrastructure.Factories;
using Almenix.Utils;
using Garvotor.I18n;
using UniRx;

namespace Almenix.Presentation.MatchRequests
{
    public class WaitingOpponentPresenter
    {
        readonly WaitingOpponentView view;

        readonly IScheduler mainThread;
        readonly I18nTexts i18NTexts;
        readonly CountDown countDown;
        readonly CancelRealTimeMatchRequest cancelRealTimeMatchRequest;

        readonly CompositeDisposable disposables = new CompositeDisposable();

        public WaitingOpponentPresenter(WaitingOpponentView view,
            IScheduler mainThread,
            I18nTexts i18NTexts,
            CountDown countDown,
            CancelRealTimeMatchRequest cancelRealTimeMatchRequest)
        {
            this.view = view;
            this.mainThread = mainThread;
            this.i18NTexts = i18NTexts;
            this.countDown = countDown;
            this.cancelRealTimeMatchRequest = cancelRealTimeMatchRequest;       
        }

        public void Init()
        {
            RegisterSubscriptions();
        }

        void RegisterSubscriptions()
        {
            var cancelText = i18NTexts.GetText("TID_cancel");

            // Each tick is moved onto the main thread before the UI text changes. The label is the
            // localized "TID_cancel" text, a space, and then the remaining value.
            // OnCountdownFinish runs when the countdown completes normally, not when it errors.
            disposables.Add(countDown.Observe(Configuration.DefaultTTLInSeconds)
                                        .ObserveOn(mainThread)
                                        .Subscribe(remaining => {
                                            view.UpdateChallengeCounter($"{cancelText} {remaining}");
                                        }, OnCountdownFinish));
        }

        void OnCountdownFinish()
        {
            DisposeSubscriptions();
            view.Expired();
        }

        public void OnCancelChallengeButtonPressed()
        {
            // DoOnSubscribe runs Cancel as soon as Subscribe is called, so the countdown stops and
            // the popup closes without waiting for the cancel request's result.
            cancelRealTimeMatchRequest.Execute()
                .DoOnSubscribe(Cancel)
                .Subscribe();
        }

        void Cancel()
        {
            DisposeSubscriptions();
            view.Cancel();
        }

        /// <summary>
        /// Called from countdown finish, cancel and OnDestroy. The IsDisposed check lets any of
        /// them run after another has already disposed.
        /// </summary>
        void DisposeSubscriptions()
        {
            if (!disposables.IsDisposed)
            {
                disposables.Dispose();
            }
        }

        public void OnDestroy()
        {
            DisposeSubscriptions();
        }
    }

    public static class WaitingOpponentPresenterProvider
    {
        public static WaitingOpponentPresenter ProvidePresenter(WaitingOpponentView view)
        {
            return new WaitingOpponentPresenter(view, Scheduler.MainThread, ClanProvider.ProvideI18nTexts(),
                ClanProvider.ProvideCountDown(),
                MatchRequestProvider.ProvideCancelMatchRequest());
        }
    }
}
