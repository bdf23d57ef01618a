/*
 * Emits the starter pack as ConsumableDetails once the shop service's configured products are
 * ready. It flattens the product list, keeps only the product with the fixed id that is also
 * purchasable and consumable, and casts it. It emits nothing if no product matches.
 */
using System.Linq;
using Garvotor.Sylania.Shop.Domain;
using Garvotor.Sylania.Shop.Services;
using UniRx;

namespace Garvotor.Sylania.Shop.Promo.Domain.Action
{
	public class FetchAvailableStarterPackPromo: FetchAvailablePromo
	{
		private const string StarterPackId = "head_start_pack";

		private readonly ShopService shopService;

		public FetchAvailableStarterPackPromo(ShopService shopService)
		{
			this.shopService = shopService;
		}

		public IObservable<ConsumableDetails> Execute()
		{
			return shopService.GetConfiguredProductsAfterInitialization()
				.SelectMany(products => products.ToObservable())
				.Where(IsStarterPack)
				.Select(ConsumableDetailsFor);
		}

		private bool IsStarterPack(ProductDetails product)
		{
			return product.Id.Equals(StarterPackId) && product.Purchasable && product.IsConsumable;
		}

		private ConsumableDetails ConsumableDetailsFor(ProductDetails productDetails)
		{
			// The cast assumes every consumable product is a ConsumableDetails; otherwise it
			// throws InvalidCastException.
			return (ConsumableDetails)productDetails;
		}
	}
}
