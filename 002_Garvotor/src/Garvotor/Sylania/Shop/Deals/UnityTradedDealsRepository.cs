/*
 * Records traded deal ids as one comma-separated string under a single LocalPersistence key, and
 * every read splits that string again.
 */
using System.Linq;
using Functional.Maybe;
using Garvotor.Sylania.Shared.Infrastructure;

namespace Garvotor.Sylania.Shop.Deals
{
	public class UnityTradedDealsRepository : TradedDealsRepository
	{
		private readonly LocalPersistence localPersistence;
		private const string TradedDealsKey = "traded_deals_ids";

		protected UnityTradedDealsRepository(){}
		
		public UnityTradedDealsRepository(LocalPersistence localPersistence)
		{
			this.localPersistence = localPersistence;
		}
		
		public virtual void MarkAsTraded(string dealId)
		{
			var tradedIds = GetDealIds().ToList();
			tradedIds.Add(dealId);
			// Reads, appends to and rewrites the whole list. Duplicates are kept, and an id
			// containing a comma would later split into two entries.
			localPersistence.Save(TradedDealsKey, string.Join(",", tradedIds.ToArray()));
		}

		public virtual bool WasTraded(string dealId)
		{
			return GetDealIds().Contains(dealId);
		}

		private string[] GetDealIds()
		{
			// A missing key yields an empty array, so WasTraded returns false.
			return localPersistence.GetString(TradedDealsKey)
				.Select(deals => deals.Split(','))
				.OrElse(new string[0]);
		}

		public void Clear()
		{
			localPersistence.Delete(TradedDealsKey);
		}
	}
}
