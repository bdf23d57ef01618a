/*
 * Contract that subtracts a given CurrencyAmount.
 */
using Garvotor.Sylania.Events.Core.Domain;

namespace Garvotor.Sylania.Events.Shared
{
    public interface SubstractCurrencyGateway
    {
        void Execute(CurrencyAmount currencyAmount);
    }
}
