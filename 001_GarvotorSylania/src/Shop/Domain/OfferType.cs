/*
 * Enumerates offer kinds, including three VIP-specific variants.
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
        VipExtraGold,
    }
}
