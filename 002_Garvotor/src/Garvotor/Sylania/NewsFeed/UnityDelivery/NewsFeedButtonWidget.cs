/*
 * Button for opening the news feed: exposes clicks as an observable, shows or hides a badge with a
 * new-card count, switches between two content modes and toggles highlight.
 */
using UniRx;

namespace Garvotor.Sylania.NewsFeed.UnityDelivery
{
    public interface NewsFeedButtonWidget
    {
        IObservable<Unit> OnClick();
        void ShowBadge(int numberOfNewCards);
        void HideBadge();
        void UpdateBadge();
        void SetAsNews();
        void SetAsTriviatopia();
        void ToggleHighlight(bool isHighlighted);
    }
}
