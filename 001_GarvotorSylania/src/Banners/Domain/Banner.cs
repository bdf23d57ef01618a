/*
 * Declares an ad banner that can be shown and hidden, with UniRx streams for load success, load
 * failure and clicks.
 */
using UniRx;

namespace Garvotor.Sylania.Banners.Domain
{
    public interface Banner
    {
        void Show();
        void Hide();
        IObservable<Unit> OnAdLoadSuccess();
        IObservable<Unit> OnAdLoadFailed();
        IObservable<Unit> OnAdClicked();
    }
}
