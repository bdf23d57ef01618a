/*
 * Action that purchases a product id, emitting a BuyProductResult.
 */
using Garvotor.Sylania.Shop.Core.Domain;
using UniRx;

namespace Garvotor.Sylania.Shop.Core.Actions
{
	public interface BuyProduct
	{
		IObservable<BuyProductResult> Execute(string productId);
	}
}
