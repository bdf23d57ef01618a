/*
 * Five purchase results, from confirmed to unexpected error.
 */
namespace Garvotor.Sylania.Shop.Core.Domain
{
    public enum Result
    {
        Confirmed,
        AlreadyApplied,
        InvalidReceipt,
        ReceiptUsedByOther,
        UnExpectedError,
    }
}
