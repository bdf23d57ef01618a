/*
 * Tracks whether the starter pack popup was seen, with a flag setter and a reset.
 */
namespace Garvotor.Sylania.Shop.Promo
{
    public interface PromoOfferDetail
    {
        bool HasSeenTheStarterPack();

        void SetStarterPopupSeen();

        void Reset();
    }
}
