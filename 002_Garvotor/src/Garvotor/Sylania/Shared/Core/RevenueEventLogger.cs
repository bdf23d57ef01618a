/*
 * Records a revenue event with product id, quantity and price.
 */
namespace Garvotor.Sylania.Shared.Core
{
	public interface RevenueEventLogger
	{
		void TagRevenueEvent(string productId, int quantity, double price);
	}
}
