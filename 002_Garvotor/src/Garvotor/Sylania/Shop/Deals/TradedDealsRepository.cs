/*
 * Remembers which deal ids were traded, with a check and a full clear.
 */
namespace Garvotor.Sylania.Shop.Deals
{
	public interface TradedDealsRepository
	{
		void MarkAsTraded(string dealId);
		bool WasTraded(string dealId);
		void Clear();
	}
}
