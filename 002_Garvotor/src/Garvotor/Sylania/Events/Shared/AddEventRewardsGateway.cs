/*
 * Contract that applies a list of CurrencyAmount event rewards.
 */
using System.Collections.Generic;
using Garvotor.Sylania.Events.Core.Domain;

namespace Garvotor.Sylania.Events.Shared
{
    public interface AddEventRewardsGateway
    {
        void Execute(List<CurrencyAmount> rewards);
    }
}
