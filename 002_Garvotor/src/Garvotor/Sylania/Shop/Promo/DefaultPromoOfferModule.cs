/*
 * Decides whether the starter promo popup may be shown and shows it. ShowPromoPopup evaluates the
 * execution rules, and only if all of them pass does it fetch the available promo. For each
 * consumable fetched, it builds a PackPromo with a fixed discount, records the popup as seen, and
 * asks the navigator to show it. If any rule fails, the method returns a single Unit without
 * fetching anything.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Shop.Domain;
using Garvotor.Sylania.Shop.Presentation;
using Garvotor.Sylania.Shop.Promo.Domain;
using Garvotor.Sylania.Shop.Promo.Domain.Action;
using Garvotor.Sylania.Shop.Promo.Domain.Repository;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.Shop.Promo
{
	public class DefaultPromoOfferModule : PromoOfferModule
	{
		private const double AppliedDiscount = 60d;
		private readonly ShopNavigator navigator;
		private readonly FetchAvailablePromo fetchAvailablePromo;
		private readonly List<PromoOfferExecutionRule> promoOfferExecutionRules;
		private readonly PromoOfferDetail promoOfferDetail;

		public DefaultPromoOfferModule(
			ShopNavigator navigator,
			FetchAvailablePromo fetchAvailablePromo,
			List<PromoOfferExecutionRule> promoOfferExecutionRules,
			PromoOfferDetail promoOfferDetail
		)
		{
			this.navigator = navigator;
			this.fetchAvailablePromo = fetchAvailablePromo;
			this.promoOfferExecutionRules = promoOfferExecutionRules;
			this.promoOfferDetail = promoOfferDetail;
		}

		public IObservable<Unit> ShowPromoPopup()
		{
			// All stops at the first rule that returns false, so later rules are not evaluated; an
			// empty rule list counts as passing.
			return promoOfferExecutionRules
					.All(rule => rule.Evaluate())
					.ToMaybe()
					.Where(AllRulesApplied())
					.Select(_ =>
						fetchAvailablePromo.Execute()
							.SelectMany(
							productDetails => ShowPopup(PackPromoFor(productDetails))
							)
					)
					.OrElse(Observable.ReturnUnit());
		}

		private static System.Func<bool, bool> AllRulesApplied()
		{
			return allRulesApplied => allRulesApplied;
		}

		private PackPromo PackPromoFor(ConsumableDetails consumableDetails)
		{
			// The reference price is passed for both price arguments, and the discount of 60 is
			// truncated to an int.
			return new PackPromo(
				consumableDetails.Id,
				consumableDetails.ReferencePrice,
				consumableDetails.ReferencePrice,
				(int) AppliedDiscount,
				PackPromoItemsFor(consumableDetails.Items)
			);
		}

		private List<PackPromoItem> PackPromoItemsFor(List<ProductItem> productDetailsItems)
		{
			// Each item's product value is converted to its string name to serve as the currency
			// label.
			return productDetailsItems.Select(item =>
					new PackPromoItem(item.Product.ToString(), item.Amount))
				.ToList();
		}

		private IObservable<Unit> ShowPopup(PackPromo promo)
		{
			// The seen flag is stored before navigating; HasBeenOfferedPromoRule reads that flag,
			// so later calls fail the rules.
			promoOfferDetail.SetStarterPopupSeen();
			navigator.AvailablePromo(promo);
			return Observable.ReturnUnit();
		}
	}
}
