/*
 * A SubscriptionGroup that never has work to report: no product needs validation or cancellation,
 * and IsExpired answers false for any product ID.
 */
using Garvotor.Sylania.Shop.Infrastructure.UnityWrappers;
using Functional.Maybe;

namespace Garvotor.Sylania.Shop.Infrastructure
{
	class NoopSubscriptionGroup : SubscriptionGroup
	{
		public NoopSubscriptionGroup()
		{
		}


		public Maybe<UnityProduct> GetProductThatNeedsValidation()
		{
			return Maybe<UnityProduct>.Nothing;
		}

		public Maybe<UnityProduct> GetProductForCancellation()
		{
			return Maybe<UnityProduct>.Nothing;
		}

		public bool IsExpired(string productId)
		{
			return false;
		}
	}
}
