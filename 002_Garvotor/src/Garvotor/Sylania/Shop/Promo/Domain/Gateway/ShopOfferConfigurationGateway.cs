/*
 * Gives the minimum minutes before an offer shows and the date the head start pack promo becomes
 * available.
 */
using System;

namespace Garvotor.Sylania.Shop.Promo.Domain.Gateway
{
    public interface ShopOfferConfigurationGateway
    {
        int GetMinimumMinutesToShowOffer();
        DateTime GetDateWhereHeadStartPackPromoIsAvailable();
        
    }
}
