/*
 * Deals contract that is set up with a Translator, reset, and shows a dated container. Deals are
 * added inside that container or on their own, a not-enough-gold message can be shown, and
 * purchases arrive through OnPurchase.
 */
using System;
using Garvotor.Sylania.Shop.Deals;
using Garvotor.Sylania.Shop.Deals.Domain;
using Garvotor.Translation;

namespace Garvotor.Sylania.Shop.Presentation
{
    public interface ShopDealsWidget
    {
        event Action<string> OnPurchase;
        void ResetDeals();
        void DisplayDealContainer(DateTime dealsExpirationDate);
        Tradeable AddDealToContainer(Deal deal, bool isTradeable, bool unlocked);
        /// <summary>
        /// Unlike AddDealToContainer, a standalone deal carries its own expiration date; both
        /// return a Tradeable.
        /// </summary>
        Tradeable AddStandAloneDeal(Deal deal, DateTime dealsExpirationDate, bool isTradeable);
        void ShowNotEnoughGold();
        void SetUp(Translator translator);
    }
}
