/*
 * Pairs a purchase Result with an optional offer product id, which the one-argument constructor
 * leaves as Nothing. IsAlreadyApplied treats a receipt used by another as already applied.
 */
using Functional.Maybe;

namespace Garvotor.Sylania.Shop.Core.Domain
{
    public class PurchasedProduct
    {
        public PurchasedProduct(Result result)
            : this(result, Maybe<string>.Nothing)
        {
        }

        public PurchasedProduct(Result result, Maybe<string> offerProductId)
        {
            OfferProductId = offerProductId;
            Result = result;
        }

        public Maybe<string> OfferProductId { get; private set; }
        public Result Result { get; private set; }

        public virtual bool IsConfirmed()
        {
            return Result == Result.Confirmed;
        }

        public virtual bool IsAlreadyApplied()
        {
            return Result == Result.AlreadyApplied || Result == Result.ReceiptUsedByOther;
        }
    }
}
