/*
 * Offer labels a shop product can carry, including three VIP variants.
 */
namespace Garvotor.Sylania.Shop.Domain
{
    public enum OfferType
    {
        New,
        Sale,
        Recommended,
        VipPrice,
        VipExtraPowerUps,
        VipExtraGold
    }
}
