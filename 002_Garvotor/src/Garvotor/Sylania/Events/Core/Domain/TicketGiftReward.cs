namespace Garvotor.Sylania.Events.Core.Domain
{
    /// <summary>
    /// The tickets the server gives a player once, as a gift.
    /// </summary>
    public class TicketGiftReward
    {
        public TicketGiftReward(Currency currencyType, int quantity)
        {
            CurrencyType = currencyType;
            Quantity = quantity;
        }

        public Currency CurrencyType { get; private set; }
        public int Quantity { get; private set; }
    }
}
