/*
 * Contract that applies a list of CurrencyAmount challenge rewards.
 */
using System.Collections.Generic;
using Garvotor.Sylania.Events.Core.Domain;

namespace Garvotor.Sylania.Events.Shared
{
    public interface AddChallengeRewardsGateway
    {
        void Execute(List<CurrencyAmount> rewards);
    }
}
