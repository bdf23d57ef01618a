/// <summary>
/// Holds a currency name and a quantity for one pack promo item; both are set only in the
/// constructor.
/// </summary>
public class PackPromoItem {
	public PackPromoItem(string currency, int quantity) {
		this.Currency = currency;
		this.Quantity = quantity;
	}
	
	public string Currency { get; private set; }
	
	public int Quantity { get; private set; }
}
