/*
 * Wraps one IronSource interstitial placement as an IInterstitial with observable close,
 * leave-application and show-failure events. Show asks the wrapper to display the placement. Only
 * on success does it attach handlers to the wrapper's shared clicked and closed events; on failure
 * it reports the error text through OnFailToShow. Closing emits and completes OnClose and then
 * calls Dispose, which removes both handlers and marks the interstitial expired.
 */
using Garvotor.Ads.Framework;
using Garvotor.Ads.Formats;
using UniRx;
using System;

namespace Garvotor.Ads.IronSource
{
    public class IronSourceInterstitial : IInterstitial
    {
        private string placementName;
        private IIronSourceWrapper ironSourceWrapper;
        private bool expired;

        public IronSourceInterstitial(string placementName, IIronSourceWrapper ironSourceWrapper)
        {
            this.placementName = placementName;
            this.ironSourceWrapper = ironSourceWrapper;
        }

        ISubject<Unit> close = new Subject<Unit>();
        public IObservable<Unit> OnClose { get { return close; } }

        ISubject<Unit> click = new Subject<Unit>();
        /// <summary>
        /// Fed by the wrapper's clicked event, and exposed as OnLeavingApplication.
        /// </summary>
        public IObservable<Unit> OnLeavingApplication { get { return click; } }

        ISubject<string> failToShow = new Subject<string>();
        public IObservable<string> OnFailToShow { get { return failToShow; } }


        public bool IsExpired()
        {
            return expired;
        }
        public void Show()
        {
            ironSourceWrapper.ShowInterstitial(placementName, () =>
            {
                ironSourceWrapper.OnInterstitialAdClickedEvent += OnInterstitialAdClicked;
                ironSourceWrapper.OnInterstitialAdClosedEvent += OnInterstitialAdClosed;
            },
            error =>
            {
                // A failed show attaches no handlers, so the close and click observables never
                // fire for this attempt.
                failToShow.OnNext(error.ToString());
                failToShow.OnCompleted();
            });
        }

        void OnInterstitialAdClicked()
        {
            click.OnNext(Unit.Default);
            click.OnCompleted();
        }


        void OnInterstitialAdClosed()
        {
            close.OnNext(Unit.Default);
            close.OnCompleted();
            this.Dispose();
        }

        public void Dispose()
        {
            // The expired guard makes Dispose run only once. Since expired is set only here,
            // IsExpired turns true after close or an explicit Dispose, not when Show is called.
            if (this.expired)
                return;
            ironSourceWrapper.OnInterstitialAdClickedEvent -= OnInterstitialAdClicked;
            ironSourceWrapper.OnInterstitialAdClosedEvent -= OnInterstitialAdClosed;
            expired = true;
        }
    }
}
