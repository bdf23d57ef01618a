/*
 * Outcome of a purchase attempt: success, cancellation or failure.
 */
namespace Garvotor.Sylania.Shop.Core.Domain
{
	public enum BuyProductStatus
	{
		SUCCESS,
		CANCELLED,
		FAIL
	}
}
