/*
 * Lists purchasable VIP subscription products in a widget, but only while VIP subscriptions are
 * enabled and the player is not already a VIP subscriber. Both Present and the result of any
 * purchase go through PresentProducts. PresentProducts clears the widget, loads local products
 * with no filter, and hands the list to AddProducts, which either shows the widget and adds one
 * item per subscription or hides it. Each product load's subscription is kept in the disposer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Shop.Core;
using Garvotor.Sylania.Shop.Core.Actions;
using Garvotor.Sylania.Shop.Core.Domain;
using Garvotor.Sylania.Shop.Domain;
using Garvotor.Sylania.Shop.Infrastructure;
using Garvotor.Translation;
using Garvotor.Utilities.Rx;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.Shop.Presentation
{
	public class ShopSubscriptionsWidgetPresenter
	{
		private readonly ShopSubscriptionsWidget shopSubscriptionsWidget;
		private readonly ShopFeatureChecker shopFeatureChecker;
		/// <summary>
		/// The checker's method is stored rather than its result, so VIP status is read fresh on
		/// every product load.
		/// </summary>
		private readonly Func<bool> isSubscribedToVip;

		private readonly Shop shop;

		private readonly RetrieveLocalProducts retrieveLocalProducts;

		private readonly Disposer disposer = Disposer.Create();
		
		protected ShopSubscriptionsWidgetPresenter(){}
		
		public ShopSubscriptionsWidgetPresenter(
			ShopSubscriptionsWidget shopSubscriptionsWidget,
			Translator translator,
			VipMembershipSubscriptionChecker vipMembershipSubscriptionChecker,
			ShopFeatureChecker shopFeatureChecker,
			Shop shop,
			RetrieveLocalProducts retrieveLocalProducts
		)
		{
			this.shopSubscriptionsWidget = shopSubscriptionsWidget;
			this.shopFeatureChecker = shopFeatureChecker;
			isSubscribedToVip = vipMembershipSubscriptionChecker.Check;
			this.shop = shop;
			this.retrieveLocalProducts = retrieveLocalProducts;
			shopSubscriptionsWidget.OnPurchase += OnPurchase;
			// The translator is only handed to the widget here and is not kept by the presenter.
			this.shopSubscriptionsWidget.SetUp(translator);
		}

		public void OnPurchase(string productId)
		{
			// The refresh runs for every purchase result, not only success; after a VIP purchase,
			// the checker's answer decides whether the widget hides.
			shop.PurchaseProduct(productId).Subscribe(_ => PresentProducts());
		}

		public virtual void Present()
		{
			PresentProducts();
		}

		private void AddProducts(List<ProductDetails> productDetails)
		{
			var vipSubscriptionsEnabled = shopFeatureChecker.AreVipSubscriptionsEnabled();
			var notSubscribedToVip = !isSubscribedToVip();

			// Both conditions must hold; a disabled feature or an existing VIP subscription hides
			// the widget.
			if (vipSubscriptionsEnabled && notSubscribedToVip)
			{
				shopSubscriptionsWidget.Show();
				AddVipPassSubscriptions(GetSubscriptionsDetails(productDetails));
			}
			else
			{
				shopSubscriptionsWidget.Hide();
			}
		}

		private List<SubscriptionDetails> GetSubscriptionsDetails(List<ProductDetails> productDetails)
		{
			// Keeps products that are both subscriptions and purchasable; the cast throws
			// InvalidCastException if such a product is not a SubscriptionDetails.
			var subscriptionsDetails = productDetails
				.Where(product => product.IsSubscription && product.Purchasable)
				.Select(product => (SubscriptionDetails) product)
				.ToList();

			return subscriptionsDetails;
		}

		private void AddVipPassSubscriptions(List<SubscriptionDetails> productsDetails)
		{
			// Clearing again here keeps items from an earlier emission from being listed twice
			// when the product load emits more than once.
			shopSubscriptionsWidget.Reset();
			productsDetails.ForEach(DisplayVipSubscriptionItem);
		}

		private void DisplayVipSubscriptionItem(SubscriptionDetails product)
		{
			shopSubscriptionsWidget.AddItem(
				product.Id,
				product.LocalizedPrice,
				product.Duration,
				product.FreeTrialAvailable
			);
		}

		private void PresentProducts()
		{
			shopSubscriptionsWidget.Reset();
			IDisposable subscription = retrieveLocalProducts
				.Execute(Maybe<Predicate<ProductDetails>>.Nothing)
				.Subscribe(AddProducts);

			// Each refresh adds one more subscription to the disposer.
			disposer.Add(subscription);
		}
	}
}
