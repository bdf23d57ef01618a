/*
 * Shop content widget: SetUp takes a translator, Display methods add products per skin, deal
 * methods add deals and return a Tradeable handle for each, and OnPurchase raises with a string
 * argument. Reset and ResetDeals clear content, and DisplayProductsContainer and
 * DisplayDealContainer show the sections.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.Shop.Deals;
using Garvotor.Sylania.Shop.Deals.Domain;
using Garvotor.Sylania.Shop.Domain;
using Garvotor.Translation;
using Functional.Maybe;

namespace Garvotor.Sylania.Shop.Presentation
{
	public interface ShopWidget
	{
		event Action<string> OnPurchase;

		void Show();
		void Reset();
		void ResetDeals();
		void SetUp(Translator translator);
		
		/// <summary>
		/// Bundles take a name and an item list, single products take one item, and each of these
		/// variants takes an optional Offer as a Maybe.
		/// </summary>
		void DisplayStandardBundle(string productId, string productName, string price, List<ProductItem> productItems, Maybe<Offer> maybeOffer);
		void DisplaySpecialBundle(string productId,  string productName, string price, List<ProductItem> productItems, Maybe<Offer> maybeOffer);
		void DisplayStandardProduct(string productId, string price, ProductItem productItem, Maybe<Offer> maybeOffer);
		/// <summary>
		/// Subscription options take a localized price, a duration and whether a trial is
		/// available, but no offer.
		/// </summary>
		void DisplayVipPassProductOption(string productId, string productLocalizedPrice, SubscriptionDuration duration, bool trialPeriodAvailable);
		void DisplayVipBundle(string productId, string productName, string price, List<ProductItem> productItems, Maybe<Offer> maybeOffer);
		void DisplayVipProduct(string productId, string price, ProductItem productItem, Maybe<Offer> maybeOffer);
		void DisplayProductsContainer();

		void DisplayDealContainer(DateTime dealsExpirationDate);
		/// <summary>
		/// Each deal method returns a Tradeable that the caller keeps to change tradeability or
		/// trade later.
		/// </summary>
		Tradeable AddDealToContainer(Deal deal, bool isTradeable, bool unlocked);
		Tradeable AddStandAloneDeal(Deal deal, DateTime dealsExpirationDate, bool isTradeable);

		void ShowNotEnoughGold();
	}
}
