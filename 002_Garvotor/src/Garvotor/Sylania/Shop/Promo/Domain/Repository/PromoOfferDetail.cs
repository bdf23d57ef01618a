/*
 * Tracks whether the starter pack was seen, marks it as seen, and resets.
 */
using Garvotor.Sylania.Shop.Domain;

namespace Garvotor.Sylania.Shop.Promo.Domain.Repository
{
    public interface PromoOfferDetail
    {
        bool HasSeenTheStarterPack();
        void SetStarterPopupSeen();
        void Reset();
    }
}
