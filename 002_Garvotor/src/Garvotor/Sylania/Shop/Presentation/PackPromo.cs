/*
 * Holds what a pack promotion popup shows: an id, current and original price, an integer discount
 * and the granted items. Every setter is private, so the values are set only through the
 * constructor. PromoOfferModule builds it and UnityPackPromoPopup displays it.
 */
using System.Collections.Generic;

namespace Garvotor.Sylania.Shop.Presentation
{
    public class PackPromo
    {
        public PackPromo(string promoId, double currentPrice, double originalPrice, int discount, List<PackPromoItem> items)
        {
            PromoId = promoId;
            CurrentPrice = currentPrice;
            OriginalPrice = originalPrice;
            Discount = discount;
            Items = items;
        }

        public string PromoId { get; private set; }
        public double CurrentPrice { get; private set; }
        public double OriginalPrice { get; private set; }
        public int Discount { get; private set; }
        public List<PackPromoItem> Items { get; private set; }
    }
}
