/*
 * Keeps a badge count per id in a BadgeRepository and pushes each new total through a subject.
 */
using Garvotor.Sylania.Shop.Infrastructure;
using UniRx;

namespace Garvotor.Sylania.Shop.Services
{
    public class ShopBadgeNotifier : BadgeNotifier
    {
        private readonly BadgeRepository badgeRepository;
        private readonly string badgeId;
        private readonly ISubject<int> onChange = new Subject<int>();

        protected ShopBadgeNotifier()
        {
        }

        public ShopBadgeNotifier(string badgeId, BadgeRepository badgeRepository)
        {
            this.badgeRepository = badgeRepository;
            this.badgeId = badgeId;
        }

        public virtual void Add(int badges)
        {
            // Adds to the stored count rather than replacing it: a stored 2 plus Add(3) saves and
            // emits 5.
            badges = badges + badgeRepository.GetBadges(badgeId);
            badgeRepository.SaveBadges(badgeId, badges);
            onChange.OnNext(badges);
        }

        public virtual void Clear()
        {
            badgeRepository.ClearBadges(badgeId);
            onChange.OnNext(0);
        }
        
        public virtual IObservable<int> OnChange()
        {
            // The stored count is read when OnChange is called, not on subscribe.
            // DistinctUntilChanged drops repeats, so Clear on a count already at zero emits
            // nothing new.
            var badges = badgeRepository.GetBadges(badgeId);
            return onChange.StartWith(badges).DistinctUntilChanged();
        }
    }
}
