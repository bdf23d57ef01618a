/*
 * Hands DependencyProvider.GetOrInstanciate a factory for each of the three piggy bank
 * repositories, keyed by repository type. Each repository is built with its parameterless
 * constructor. The milestone and gold repositories feed PiggyBankService, and the rules repository
 * feeds the rules actions.
 */
using Garvotor.Sylania.PiggyBank.Core.Domain.Repository;
using Garvotor.Sylania.Shared.Infrastructure.Provider;

namespace Garvotor.Sylania.PiggyBank.Providers
{
    internal static class PiggyBankRepositoryProvider
    {
        internal static PiggyBankRulesRepository ProvideRulesRepository()
        {
            return DependencyProvider.GetOrInstanciate<PiggyBankRulesRepository>(() => new PiggyBankRulesRepository());
        }

        internal static PiggyBankMilestoneRepository ProvidePiggyBankMilestoneRepository()
        {
            return DependencyProvider.GetOrInstanciate<PiggyBankMilestoneRepository>(() => new PiggyBankMilestoneRepository());
        }

        internal static PiggyBankGoldRepository ProvidePiggyBankGoldRepository()
        {
            return DependencyProvider.GetOrInstanciate<PiggyBankGoldRepository>(() => new PiggyBankGoldRepository());
        }
    }
}
