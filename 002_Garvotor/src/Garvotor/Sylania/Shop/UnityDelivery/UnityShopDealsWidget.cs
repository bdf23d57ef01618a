/*
 * Unity widget for the shop's deals section. On enable it asks its presenter to present the
 * shop-screen deals, and on disable it destroys them. The presenter creates the timed deals
 * container with DisplayDealContainer before adding deals to it. Stand-alone daily-free deals are
 * instantiated straight into the container transform and tracked in deals. Both kinds are placed
 * as first sibling, so whichever is created last appears at the top.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UnityEngine.Events;
using Garvotor.Translation;
using Garvotor.Sylania.Shop.Presentation;

namespace Garvotor.Sylania.Shop.UnityDelivery {
    public class UnityShopDealsWidget : MonoBehaviour, ShopDealsWidget
    {
        [SerializeField] Deals.ShopDailyFree dailyFreePrefab;
        [SerializeField] Deals.ShopDealsContainer dealsContainerPrefab;
        [SerializeField] Animator noMoreGoldAnimator;
        [SerializeField] Transform container;

        private Translator translator;
        public event Action<string> OnPurchase;
        /// <summary>
        /// Set only by DisplayDealContainer. It is not in the deals list, so ResetDeals destroys it
        /// separately.
        /// </summary>
        private Deals.ShopDealsContainer dealsContainer;

        private ShopDealsWidgetPresenter shopDealsWidgetPresenter;
        /// <summary>
        /// Only stand-alone deals are tracked here; deals added to the container are destroyed
        /// together with it.
        /// </summary>
        private readonly List<GameObject> deals = new List<GameObject>();

        void Awake()
        {
            shopDealsWidgetPresenter = Garvotor.Sylania.Shop.Infrastructure.Provider.ShopPresenterProvider.ProvideDealsWidgetPresenter(this);
        }

        private void OnEnable()
        {
            shopDealsWidgetPresenter.Present(ShopLocation.ShopScreen);
        }

        private void OnDisable()
        {
            ResetDeals();
        }

        /// <summary>
        /// Unity's bool check on a UnityEngine.Object is false for both null and destroyed objects.
        /// This means a reset with no container, or a second reset, skips the Destroy call.
        /// </summary>
        public virtual void ResetDeals()
        {
            if (dealsContainer)
            {
                Destroy(dealsContainer.gameObject);
            }
            deals.ForEach(Destroy);
            deals.Clear();
        }


        public void DisplayDealContainer(DateTime dealsExpirationDate)
        {
            dealsContainer = Instantiate(dealsContainerPrefab, container);
            dealsContainer.gameObject.transform.SetAsFirstSibling();
            dealsContainer.InitializeTimer(dealsExpirationDate);
        }

        /// <summary>
        /// Needs DisplayDealContainer to have run first, because it uses dealsContainer. The
        /// translator passed is the one given to SetUp, and the event's current handlers are passed
        /// along.
        /// </summary>
        public Deals.Tradeable AddDealToContainer(Deals.Domain.Deal deal, bool isTradeable, bool unlocked)
        {
            return dealsContainer.AddDeal(deal, isTradeable, OnPurchase, unlocked, translator);
        }

        /// <summary>
        /// The reward image comes from mapping the reward's currency to a string, and the amount
        /// comes from the same reward. The deal's id is what the purchase action sends through
        /// OnPurchase.
        /// </summary>
        public Deals.Tradeable AddStandAloneDeal(Deals.Domain.Deal deal, DateTime dealsExpirationDate, bool isTradeable)
        {
            Garvotor.Sylania.Shop.Core.Domain.DealReward freeReward = deal.GetReward();
            Deals.ShopDailyFree daily = Instantiate(dailyFreePrefab, container);
            daily.gameObject.transform.SetAsFirstSibling();
            daily.SetTradeable(isTradeable);
            daily.SetImage(Utils.CurrencyToStringMapper.Map(freeReward.GetCurrency()));
            daily.SetRewardAmount(freeReward.GetAmount());
            daily.SetDealsExpirationDate(dealsExpirationDate);
            daily.SetTradeAction(OnPurchase, deal.GetId());
            // The timer starts only after the expiration date has been set above.
            daily.InitializeTimer();
            deals.Add(daily.gameObject);

            return daily;
        }

        /// <summary>
        /// The animator is enabled before the trigger is set, so the "nomoregold" trigger is not
        /// missed while the animator is disabled.
        /// </summary>
        public void ShowNotEnoughGold()
        {
            noMoreGoldAnimator.enabled = true;
            noMoreGoldAnimator.SetTrigger("nomoregold");
        }

        public void SetUp(Translator translator)
        {
            this.translator = translator;
        }
    }
}
