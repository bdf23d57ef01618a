namespace Garvotor.Analytics.Data
{
    /// <summary>
    /// A purchase as the revenue taggers report it; receipt and signature are left unset when unknown.
    /// </summary>
    public class RevenueProperties
    {
        private RevenueProperties(string productId, int quantity, double price)
        {
            ProductId = productId;
            Quantity = quantity;
            Price = price;
        }

        public string ProductId { get; private set; }
        public int Quantity { get; private set; }
        public double Price { get; private set; }
        public string Receipt { get; private set; }
        public string ReceiptSignature { get; private set; }

        public static RevenueProperties With(string productId, int quantity, double price)
        {
            return new RevenueProperties(productId, quantity, price);
        }
    }
}
