/*
 * Enumerates outcome codes, from Confirmed through receipt problems to an unexpected error.
 */
namespace Garvotor.Sylania.Shop.Domain
{
    public enum Result
    {
        Confirmed,
        AlreadyApplied,
        InvalidReceipt,
        ReceiptUsedByOther,
        UnExpectedError
    }
}
