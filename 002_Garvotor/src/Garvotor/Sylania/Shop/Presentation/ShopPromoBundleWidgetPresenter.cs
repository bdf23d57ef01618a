/*
 * Shows one promo bundle in a widget and lets the player buy it. Present first hides the widget,
 * then fetches the available promo; each consumable it emits has its id stored, is logged as
 * shown, and is displayed with a translated label, price and items. A purchase raised by the view
 * buys the stored product id and hides the widget only when the result reports success. productId
 * is the only state the two flows share, and it stays null until a Present call's stream has
 * emitted a product.
 */
using Garvotor.Sylania.Shop.Core;
using Garvotor.Sylania.Shop.Core.Actions;
using Garvotor.Sylania.Shop.Core.Domain;
using Garvotor.Sylania.Shop.Domain;
using Garvotor.Sylania.Shop.Promo.Domain.Action;
using Garvotor.Sylania.Shop.UnityDelivery;
using Garvotor.Translation;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.Shop.Presentation
{
	public class ShopPromoBundleWidgetPresenter
	{
		private readonly ShopPromoBundleWidget view;
		private readonly FetchAvailablePromo retrievePromo;
		private readonly Shop shop;
		private readonly ShopPopupStatsRepository shopPopupStatsRepository;
		private readonly Translator translator;
		private readonly ShopMetrics shopMetrics;
		private string productId;

		public ShopPromoBundleWidgetPresenter(ShopPromoBundleWidget view, FetchAvailablePromo retrievePromo, Shop shop, ShopPopupStatsRepository shopPopupStatsRepository, Translator translator, ShopMetrics shopMetrics)
		{
			this.view = view;
			this.retrievePromo = retrievePromo;
			this.shop = shop;
			this.shopPopupStatsRepository = shopPopupStatsRepository;
			this.translator = translator;
			this.shopMetrics = shopMetrics;
			view.OnPurchase += OnPurchase;
		}

		public void Present()
		{
			// Hiding first means that if the fetch emits nothing, no earlier promo is left on
			// screen.
			HidePromo();
			retrievePromo.Execute()
				.Do(StoreProductId)
				.Do(ShowPromo)
				.Subscribe();
		}

		public void OnPurchase()
		{
			// Failed or cancelled purchases are filtered out, so the widget stays visible for
			// another try.
			shop.PurchaseProduct(productId)
				.Where(PurchaseSuccess)
				.Do(_ => HidePromo())
				.Subscribe();
		}

		private bool PurchaseSuccess(BuyProductResult buyProductResult)
		{
			return buyProductResult.GetStatus() == BuyProductStatus.SUCCESS;
		}

		private void StoreProductId(ConsumableDetails consumableDetails)
		{
			productId = consumableDetails.Id;
		}

		private void ShowPromo(ConsumableDetails consumable)
		{
			shopMetrics.LogPromoShowed(consumable);
			// The translation key is the consumable's name with a "TID_" prefix.
			var purchaseButtonText = translator.Translate("TID_" + consumable.Name);
			view.Show(purchaseButtonText, consumable.LocalizedPrice, consumable.Items);
		}

		private void HidePromo()
		{
			view.Hide();
		}
	}
}
