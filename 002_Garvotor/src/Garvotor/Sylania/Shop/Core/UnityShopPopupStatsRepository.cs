/*
 * Stores shop popup statistics in local persistence under two keys: a view counter and a
 * promo-purchased flag saved as 1. A missing counter reads as zero views. A missing flag, or any
 * value other than 1, reads as not purchased. Increments read the current count and save it plus
 * one.
 */
using System;
using Garvotor.Sylania.Shared.Infrastructure;
using Functional.Maybe;

namespace Garvotor.Sylania.Shop.Core
{
    public class UnityShopPopupStatsRepository : ShopPopupStatsRepository
    {
        private const string ShopPopupViews = "shop_popup_views";
        private const string PurchasedPromo = "purchased_promo";
        private readonly LocalPersistence localPersistence;

        public UnityShopPopupStatsRepository(LocalPersistence localPersistence)
        {
            this.localPersistence = localPersistence;
        }

        public void ResetViewsCounter()
        {
            localPersistence.Save(ShopPopupViews, 0);
        }

        public int GetNumberOfViewsSinceLastPromoPurchase()
        {
            return localPersistence.GetInt(ShopPopupViews).OrElse(0);
        }

        public void IncrementShopPopupViews()
        {
            int currentValue = localPersistence.GetInt(ShopPopupViews).OrElse(0);

            IncrementNumberOfViews(currentValue);
        }

        public bool HasPurchasedPromo()
        {
            return localPersistence.GetInt(PurchasedPromo).Select(value => value == 1).OrElse(false);
        }

        public void StorePurchasePromo()
        {
            localPersistence.Save(PurchasedPromo, 1);
        }

        private void IncrementNumberOfViews(int value)
        {
            // The count is capped at 10, so a stored 9 becomes 10 and a stored 10 stays 10.
            localPersistence.Save(ShopPopupViews, Math.Min(10, value + 1));
        }
    }
}
