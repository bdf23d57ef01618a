/*
 * Applies a durable deal's trade to the inventory.
 */
using Garvotor.Sylania.Shop.Deals.Domain;

namespace Garvotor.Sylania.Shop.Core.Shared
{
	public interface TradeDurableDealInventoryGateway
	{
		void Execute(Deal deal);
	}
}
