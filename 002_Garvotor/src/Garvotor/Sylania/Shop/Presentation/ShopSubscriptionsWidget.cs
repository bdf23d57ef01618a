/*
 * Subscription list contract that is set up with a Translator and adds items with a localized
 * price, duration and trial flag. It resets, shows and hides, and raises OnPurchase with a string.
 */
using System;
using Garvotor.Sylania.Shop.Domain;
using Garvotor.Translation;

namespace Garvotor.Sylania.Shop.Presentation
{
    public interface ShopSubscriptionsWidget
    {
        event Action<string> OnPurchase;
        void AddItem(string productId, string productLocalizedPrice, SubscriptionDuration duration, bool trialPeriodAvailable);
        void Reset();
        void SetUp(Translator translator);
        void Hide();
        void Show();
    }
}
