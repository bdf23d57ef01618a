/*
 * Badge notifier that does nothing: Add and Clear are empty, and OnChange completes at once
 * without emitting any count.
 */
using UniRx;

namespace Garvotor.Sylania.Shop.Services
{
    public class DummyBadgeNotifier : BadgeNotifier
    {
        public virtual void Add(int badges)
        {
        }

        public virtual void Clear()
        {
        }
        
        public virtual IObservable<int> OnChange()
        {
            return Observable.Empty<int>();
        }
    }
}
