/*
 * Checks whether the inventory holds enough currency for a given deal.
 */
using Garvotor.Sylania.Shop.Deals.Domain;

namespace Garvotor.Sylania.Shop.Core.Shared
{
	public interface HasEnoughCurrencyInInventoryGateway
	{
		bool Execute(Deal deal);
	}
}
