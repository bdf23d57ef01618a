/*
 * Builds the HTTP-backed piggy bank gateway and the PiggyBankService through
 * DependencyProvider.GetOrInstanciate. Every dependency is resolved inside the factory lambdas, so
 * the URL resolver, HTTP gateway and repositories are requested only when a factory actually runs.
 */
using Garvotor.Sylania.PiggyBank.Core.Domain;
using Garvotor.Sylania.PiggyBank.Core.Domain.Gateway;
using Garvotor.Sylania.PiggyBank.Core.Domain.Repository;
using Garvotor.Sylania.PiggyBank.Infrastructure;
using Garvotor.Sylania.PiggyBank.Infrastructure.Provider;
using Garvotor.Sylania.Shared.Infrastructure.Provider;

namespace Garvotor.Sylania.PiggyBank.Providers
{
    internal static class PiggyBankServiceProvider
    {
        internal static PiggyBankGateway ProvideApiGateway()
        {
            // Keyed by the PiggyBankGateway interface type, so callers receive
            // HttpPiggyBankGateway through that interface.
            return DependencyProvider.GetOrInstanciate<PiggyBankGateway>(() =>
            {
                var urlResolver = PiggyBankConfigurationProvider.ProvideUrlResolver();
                var httpGateway = PiggyBankConfigurationProvider.ProvideHttpGateway();
            
                return new HttpPiggyBankGateway(urlResolver, httpGateway);                               
            });
        }
        
        internal static PiggyBankService ProvideService()
        {
            return DependencyProvider.GetOrInstanciate<PiggyBankService>(() =>
            {
                var repository = PiggyBankRepositoryProvider.ProvidePiggyBankMilestoneRepository();
                var goldRepository = PiggyBankRepositoryProvider.ProvidePiggyBankGoldRepository();
                // The gold repository comes first and the milestone repository second in the
                // service constructor.
                return new PiggyBankService(goldRepository, repository);
            });
        }
    }
}
