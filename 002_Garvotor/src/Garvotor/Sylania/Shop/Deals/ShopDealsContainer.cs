/*
 * Fills a layout group with deal cards and runs the shared deals countdown. AddDeal instantiates a
 * ShopDealWidget under the layout. It picks the title from whether the deal is free, unlocked or
 * locked, and it sets the image, amounts, cost and lock state. Clicks are routed to the caller's
 * callback with the deal's id. The countdown ticks every second toward a fixed expiry date and
 * stops at zero or when this object is destroyed.
 */
using System;
using Garvotor.Sylania.Shop.Core.Domain;
using Garvotor.Sylania.Shop.Deals.Domain;
using Garvotor.Sylania.Shop.Utils;
using Garvotor.Translation;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using JetBrains.Annotations;

namespace Garvotor.Sylania.Shop.Deals
{
    public class ShopDealsContainer : MonoBehaviour
    {
        [UsedImplicitly, SerializeField] private ShopDealWidget dealPrefab;
        [UsedImplicitly, SerializeField] private LayoutGroup dealsContainer;
        [UsedImplicitly, SerializeField] private TextMeshProUGUI remainingTime;

        /// <summary>
        /// The subscription is tied to this object, so the timer runs until the time reaches zero or
        /// this object is destroyed.
        /// </summary>
        public virtual void InitializeTimer(DateTime dealsExpirationDate)
        {
            // Ticks at once and then every second. Each tick recomputes the seconds left from the
            // clock, so delayed ticks do not drift, and First ends the sequence on the first value
            // of zero or below.
            Observable.Timer(TimeSpan.Zero, TimeSpan.FromSeconds(1))
                .Select(_ => TimeLeft(dealsExpirationDate))
                .First(timeLeft => UpdateRemainingTime(timeLeft) <= 0)
                .Subscribe()
                .AddTo(this);
        }

        public Tradeable AddDeal(Domain.Deal deal, bool isTradeable, Action<string> onPurchase, bool unlocked,
            Translator translator)
        {
            var dealView = Instantiate(dealPrefab, dealsContainer.transform);
            var reward = deal.GetReward();
            var cost = deal.GetCost();
            
            // Must come before SetFreeCost, which translates the free label with this translator.
            dealView.Setup(translator);
            dealView.SetTitle(GetTitle(deal, unlocked, translator));
            dealView.SetRewardImage(GetRewardImage(reward));
            dealView.SetInfinite(reward.DurableOverTime());
            dealView.SetTradeable(isTradeable);
            dealView.SetLocked(!unlocked);
            // onPurchase receives the deal's id on every click of the widget's button.
            dealView.OnPurchase().Subscribe(_ => onPurchase(deal.GetId()));

            if (deal.ItsFree())
            {
                dealView.SetRewardAmount(reward.GetAmount());
                dealView.ShowCostImage(false);
                dealView.SetFreeCost();
            }
            else
            {
                dealView.SetRewardAmount(reward.GetAmount());
                dealView.SetCostAmount(cost.GetAmount());
            }

            // Runs after the free/paid branch, so for time-based rewards its cost text and
            // formatted duration replace the texts written above, including the free label.
            if (reward.DurableOverTime())
            {
                dealView.SetCostAmount(cost.GetAmount());
                dealView.SetRewardDurationInSeconds(reward.DurationTimeFormatted());
            }

            return dealView;
        }

        private static string GetRewardImage(Core.Domain.DealReward reward)
        {
            return CurrencyToStringMapper.Map(reward.GetCurrency());
        }

        /// <summary>
        /// A free deal takes priority over lock state, so a free locked deal still gets the gift
        /// title.
        /// </summary>
        private static string GetTitle(Domain.Deal deal, bool dealUnlocked, Translator translator)
        {
            if (deal.ItsFree())
            {
                return FreeTitle(translator);
            }

            if (dealUnlocked)
            {
                return UnlockedTitle(deal.GetReward(), translator);
            }

            return LockedTitle(deal.GetReward(), translator);
        }

        /// <summary>
        /// Passes the level mapped from the reward currency as the argument of the TID_available_at
        /// text.
        /// </summary>
        private static string LockedTitle(Core.Domain.DealReward reward, Translator translator)
        {
            var level = CurrencyToLevelMapper.Map(reward.GetCurrency());
            return translator.TranslateByPosition("TID_available_at", level);
        }

        private static string FreeTitle(Translator translator)
        {
            return translator.TranslateByPosition("TID_shop_gift");
        }

        private static string UnlockedTitle(Core.Domain.DealReward reward, Translator translator)
        {
            var tid = CurrencyToTidMapper.Map(reward.GetCurrency());
            return translator.TranslateByPosition(tid);
        }

        private int UpdateRemainingTime(int timeLeft)
        {
            var timeSpan = TimeSpan.FromSeconds(timeLeft);
            remainingTime.text = FormatTime(timeSpan);

            return timeLeft;
        }

        private static int TimeLeft(DateTime dealsExpirationDate)
        {
            return (int) (dealsExpirationDate - DateTime.UtcNow).TotalSeconds;
        }

        private static string FormatTime(TimeSpan timeLeft)
        {
            // Uses only the Hours component, so 26 hours left (93600 seconds) shows as 02:00:00.
            return string.Format("{0:D2}:{1:D2}:{2:D2}", timeLeft.Hours, timeLeft.Minutes, timeLeft.Seconds);
        }
    }
}
