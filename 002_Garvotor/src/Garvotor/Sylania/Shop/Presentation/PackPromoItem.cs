/*
 * One granted item of a pack promo: a currency name, which the popup matches against its
 * serialized slots, and a quantity.
 */
namespace Garvotor.Sylania.Shop.Presentation
{
    public class PackPromoItem
    {
        public PackPromoItem(string currency, int quantity)
        {
            Currency = currency;
            Quantity = quantity;
        }

        public string Currency { get; private set; }
        public int Quantity { get; private set; }
    }
}
