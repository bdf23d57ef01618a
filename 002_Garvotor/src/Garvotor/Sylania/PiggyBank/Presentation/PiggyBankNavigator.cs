/*
 * Wraps the shared Navigator and the module's navigator gateway. It opens the main screen as a
 * full view carrying the opening way, opens the rules as a pop-up, and leaves the module through
 * the gateway. A bundle is applied to the view it targets, which is how OpeningWay reaches
 * UnityPiggyBankMainView.Prepare.
 */
using Garvotor.Sylania.PiggyBank.Core.Domain;
using Garvotor.Sylania.PiggyBank.Shared;
using Garvotor.Sylania.PiggyBank.UnityDelivery;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using UniRx;

namespace Garvotor.Sylania.PiggyBank.Presentation
{
    internal class PiggyBankNavigator
    {
        private readonly Navigator navigator;
        private readonly PiggyBankNavigatorGateway navigatorGateway;

        /// <summary>
        /// Leaves both navigator and navigatorGateway null.
        /// </summary>
        protected PiggyBankNavigator()
        {
        }

        public PiggyBankNavigator(Navigator navigator, PiggyBankNavigatorGateway navigatorGateway)
        {
            this.navigator = navigator;
            this.navigatorGateway = navigatorGateway;
        }

        internal virtual void GoToMainScreen(OpeningWay openingWay)
        {
            // Subscribed with no handlers, so any values or completion from the navigation are
            // ignored.
            navigator.Navigate<UnityPiggyBankMainView>(new MainViewBundle(openingWay)).Subscribe();
        }

        internal virtual void OpenRules()
        {
            navigator.NavigatePopUp<UnityPiggyBankRulesView>(new RulesViewBundle()).Subscribe();
        }
        
        internal void OnExit()
        {
            navigatorGateway.ExitModule();
        }

        private class MainViewBundle : ViewBundle<UnityPiggyBankMainView>
        {
            private readonly OpeningWay openingWay;

            internal MainViewBundle(OpeningWay openingWay)
            {
                this.openingWay = openingWay;
            }

            public void Apply(UnityPiggyBankMainView view)
            {
                view.Prepare(openingWay);
            }
        }

        private class RulesViewBundle : ViewBundle<UnityPiggyBankRulesView>
        {
            /// <summary>
            /// The rules pop-up needs no setup, so nothing is applied to it.
            /// </summary>
            public void Apply(UnityPiggyBankRulesView view)
            {
            }
        }
    }
}
