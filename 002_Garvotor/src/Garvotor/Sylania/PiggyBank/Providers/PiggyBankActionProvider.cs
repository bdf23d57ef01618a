/*
 * Builds the piggy bank domain actions, each through DependencyProvider.GetOrInstanciate keyed by
 * the action type. Their gateways, repositories, error publisher and logger come from the
 * configuration, service and repository providers. A dependency fetched before the
 * GetOrInstanciate call is resolved on every call, even when the factory does not run. One fetched
 * inside the factory lambda is resolved only when that factory runs.
 */
using Garvotor.Sylania.PiggyBank.Core.Domain;
using Garvotor.Sylania.PiggyBank.Core.Domain.Action;
using Garvotor.Sylania.PiggyBank.Infrastructure.Provider;
using Garvotor.Sylania.Shared.Infrastructure.Provider;

namespace Garvotor.Sylania.PiggyBank.Providers
{
    internal static class PiggyBankActionProvider
    {
        internal static RetrievePiggyBank ProvideRetrievePiggyBank()
        {
            return DependencyProvider.GetOrInstanciate<RetrievePiggyBank>(() =>
            {
                var errorPublisher = PiggyBankConfigurationProvider.ProvideErrorPublisher();
                // Only this retrieval action and OpenPiggyBank receive the error publisher.
                return new RetrievePiggyBankFromApi(PiggyBankServiceProvider.ProvideApiGateway(), errorPublisher);
            });
        }

        internal static RetrievePiggyBankPrice ProvideRetrievePrice()
        {
            // Fetched outside the factory, so this gateway is requested on every call.
            var gateway = PiggyBankConfigurationProvider.ProvideRetrievePriceGateway();
            return DependencyProvider.GetOrInstanciate<RetrievePiggyBankPrice>(
                () => new RetrievePiggyBankPrice(gateway));
        }

        internal static OpenPiggyBank ProvideOpenPiggyBank()
        {
            // The gateway and logger are resolved on each call, but the error publisher only
            // inside the factory.
            var gateway = PiggyBankConfigurationProvider.ProvideOpenPiggyBankGateway();
            var logger = PiggyBankConfigurationProvider.ProvidePiggyBankLogger();

            return DependencyProvider.GetOrInstanciate<OpenPiggyBank>(() =>
            {
                var errorPublisher = PiggyBankConfigurationProvider.ProvideErrorPublisher();
                return new OpenPiggyBank(gateway, errorPublisher, logger);
            });
        }

        internal static GetGoldFromInventory ProvideGetGold()
        {
            var gateway = PiggyBankConfigurationProvider.ProvideGetGoldGateway();
            return DependencyProvider.GetOrInstanciate<GetGoldFromInventory>(() => new GetGoldFromInventory(gateway));
        }

        internal static AddGoldToInventory ProvideAddGold()
        {
            var gateway = PiggyBankConfigurationProvider.ProvideAddGoldGateway();
            return DependencyProvider.GetOrInstanciate<AddGoldToInventory>(() => new AddGoldToInventory(gateway));
        }

        internal static PiggyBankRulesWereShown ProvidePiggyBankRulesWereShown()
        {
            // Both rules actions take their repository from ProvideRulesRepository: this one reads
            // the shown flag and ProvidePiggyBankRulesMarkShown's action sets it.
            var repository = PiggyBankRepositoryProvider.ProvideRulesRepository();
            return DependencyProvider.GetOrInstanciate<PiggyBankRulesWereShown>(
                () => new PiggyBankRulesWereShown(repository));
        }

        internal static PiggyBankRulesMarkShown ProvidePiggyBankRulesMarkShown()
        {
            var repository = PiggyBankRepositoryProvider.ProvideRulesRepository();
            return DependencyProvider.GetOrInstanciate<PiggyBankRulesMarkShown>(
                () => new PiggyBankRulesMarkShown(repository));
        }
    }
}
