/*
 * Amount of one currency in a reward, logged as a property named after the currency.
 */
namespace Garvotor.Sylania.Bingo.Core.Domain {
    public class BingoCurrencyAmount {
        public BingoCurrencyAmount(BingoCurrency currency, int amount) {
            Currency = currency;
            Amount = amount;
        }

        public BingoCurrency Currency { get; private set; }

        public int Amount { get; private set; }
    }
}
