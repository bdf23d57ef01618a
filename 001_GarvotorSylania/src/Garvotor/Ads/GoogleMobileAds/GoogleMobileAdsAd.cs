using Garvotor.Ads.Formats;
using UniRx;

namespace Garvotor.Ads.GoogleMobileAds
{
    /// <summary>
    /// What the Google Mobile Ads formats share: an ad is used up once shown (ShowHandler sets
    /// expired), and leaving the application is the click.
    /// </summary>
    public abstract class GoogleMobileAdsAd : IAd
    {
        protected bool expired;

        public abstract IObservable<Unit> OnClose { get; }
        public abstract IObservable<Unit> OnClick { get; }
        public abstract IObservable<string> OnFailToShow { get; }

        public IObservable<Unit> OnLeavingApplication { get { return OnClick; } }

        public bool IsExpired()
        {
            return expired;
        }

        public void Show()
        {
            ShowHandler();
        }

        protected abstract void ShowHandler();

        public virtual void Dispose()
        {
            expired = true;
        }
    }
}
