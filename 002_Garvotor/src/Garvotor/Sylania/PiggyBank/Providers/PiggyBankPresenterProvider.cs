/*
 * Assembles the two piggy bank presenters, chosen by overload on the view type passed in. Shared
 * actions, the service and the logger come from the other providers. A new PiggyBankNavigator is
 * created on every call, wrapping the shared Navigator and the navigator gateway.
 */
using Garvotor.Sylania.PiggyBank.Core.Domain;
using Garvotor.Sylania.PiggyBank.Core.Domain.Action;
using Garvotor.Sylania.PiggyBank.Infrastructure.Provider;
using Garvotor.Sylania.PiggyBank.Presentation;
using Garvotor.Sylania.PiggyBank.Shared;
using Garvotor.Sylania.PiggyBank.UnityDelivery;
using Garvotor.Sylania.Shared.Presentation.Navigation;

namespace Garvotor.Sylania.PiggyBank.Providers
{
    internal static class PiggyBankPresenterProvider
    {
        /// <summary>
        /// The button presenter gets only retrieval, the service, the logger and navigation; it has
        /// no price, gold or rules actions.
        /// </summary>
        internal static PiggyBankButtonPresenter For(PiggyBankButtonWidget widget)
        {
            var navigatorGateway = PiggyBankConfigurationProvider.ProvidePiggyBankNavigatorGateway();
            var piggyBankService = PiggyBankServiceProvider.ProvideService();
            var logger = PiggyBankConfigurationProvider.ProvidePiggyBankLogger();
            var piggyBankRetriever = PiggyBankActionProvider.ProvideRetrievePiggyBank();
            var navigator = PiggyBankConfigurationProvider.ProvideNavigator();
            var localNavigator = new PiggyBankNavigator(navigator, navigatorGateway);
            return new PiggyBankButtonPresenter(widget, localNavigator, piggyBankRetriever, piggyBankService, logger);
        }

        /// <summary>
        /// The main presenter's constructor order differs from the order these dependencies are
        /// fetched in, so arguments must be matched by type when changing it.
        /// </summary>
        internal static PiggyBankMainPresenter For(PiggyBankMainView view)
        {
            var navigatorGateway = PiggyBankConfigurationProvider.ProvidePiggyBankNavigatorGateway();
            var piggyBankRulesWereShown = PiggyBankActionProvider.ProvidePiggyBankRulesWereShown();
            var piggyBankRulesMarkShown = PiggyBankActionProvider.ProvidePiggyBankRulesMarkShown();
            var logger = PiggyBankConfigurationProvider.ProvidePiggyBankLogger();
            var piggyBankRetriever = PiggyBankActionProvider.ProvideRetrievePiggyBank();
            var retrievePrice = PiggyBankActionProvider.ProvideRetrievePrice();
            var openPiggy = PiggyBankActionProvider.ProvideOpenPiggyBank();
            var navigator = PiggyBankConfigurationProvider.ProvideNavigator();
            var piggyBankService = PiggyBankServiceProvider.ProvideService();
            var getGold = PiggyBankActionProvider.ProvideGetGold();
            var addGold = PiggyBankActionProvider.ProvideAddGold();
            var piggyNavigator = new PiggyBankNavigator(navigator, navigatorGateway);
            return new PiggyBankMainPresenter(view, piggyNavigator, piggyBankRetriever, retrievePrice, openPiggy,
                getGold, addGold, piggyBankRulesWereShown, piggyBankRulesMarkShown, piggyBankService, logger);
        }
    }
}
