/*
 * Contract that adds a single CurrencyAmount.
 */
using Garvotor.Sylania.Events.Core.Domain;

namespace Garvotor.Sylania.Events.Shared
{
    public interface AddCurrencyGateway
    {
        void Execute(CurrencyAmount currencyAmount);
    }
}
