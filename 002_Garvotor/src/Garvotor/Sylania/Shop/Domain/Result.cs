/*
 * Outcomes of processing a purchase receipt, from confirmed to unexpected error.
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
