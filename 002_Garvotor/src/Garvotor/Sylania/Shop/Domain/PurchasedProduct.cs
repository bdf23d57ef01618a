/*
 * Wraps the result of a purchase check. AlreadyApplied and ReceiptUsedByOther both count as
 * already applied, and only Confirmed counts as confirmed.
 */
namespace Garvotor.Sylania.Shop.Domain
{
    public class PurchasedProduct
    {
        public PurchasedProduct(Result result)
        {
            Result = result;
        }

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
