/*
 * Returns the integer amount for the given Currency.
 */
using Garvotor.Sylania.Events.Core.Domain;

namespace Garvotor.Sylania.Events.Shared
{
    public interface GetCurrencyGateway
    {
        int Execute(Currency eventsCurrency);
    }
}
