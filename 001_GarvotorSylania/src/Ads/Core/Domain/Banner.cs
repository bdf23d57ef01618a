using UniRx;

namespace Garvotor.Sylania.Ads.Core.Domain
{
    /// <summary>
    /// A banner ad of one placement: shown and hidden by the banner service, its load and click
    /// events reported to metrics.
    /// </summary>
    public interface Banner
    {
        void Show();
        void Hide();
        IObservable<Unit> OnAdLoadSuccess();
        IObservable<Unit> OnAdLoadFailed();
        IObservable<Unit> OnAdClicked();
    }
}
