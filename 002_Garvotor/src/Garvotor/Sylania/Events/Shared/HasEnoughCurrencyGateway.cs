/*
 * Answers with a bool whether there is enough of the given CurrencyAmount.
 */
using Garvotor.Sylania.Events.Core.Domain;

namespace Garvotor.Sylania.Events.Shared
{
    public interface HasEnoughCurrencyGateway
    {
        bool Execute(CurrencyAmount currencyAmount);
    }
}
