/*
 * Entry point the host uses to plug the piggy bank button into the game. The constructor registers
 * every collaborator in PiggyBankConfigurationProvider and the piggy bank prefabs with the
 * navigator, so it must run before anything reads from that provider. Show toggles the button
 * widget. Update turns each value from the widget's DoUpdate stream into a deferred check that the
 * caller runs later.
 */
using System;
using Garvotor.Sylania.PiggyBank.Core.Domain;
using Garvotor.Sylania.PiggyBank.Core.Domain.Gateway;
using Garvotor.Sylania.PiggyBank.Infrastructure.Provider;
using Garvotor.Sylania.PiggyBank.Providers;
using Garvotor.Sylania.PiggyBank.Shared;
using Garvotor.Sylania.PiggyBank.UnityDelivery;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using UniRx;

namespace Garvotor.Sylania.PiggyBank
{
    public class PiggyBankModule
    {
        private readonly PiggyBankButtonWidget widget;
        /// <summary>
        /// Evaluated on each Show call, not at construction, so the enabled result can differ
        /// between calls.
        /// </summary>
        private readonly Func<bool> piggyBankIsEnabled;

        protected PiggyBankModule()
        {
        }

        public PiggyBankModule(EventLogger eventLogger,
                               UrlResolver urlResolver,
                               HttpGateway httpGateway, 
                               Navigator navigator, 
                               Subject<System.Exception> errorPublisher, 
                               PiggyBankButtonWidget widget, 
                               PiggyBankNavigatorGateway piggyBankNavigatorGateway, 
                               PiggyBankRetrievePriceGateway piggyBankRetrievePriceGateway, 
                               PiggyBankOpenGateway piggyBankOpenGateway, 
                               GetGoldGateway getGoldGateway, 
                               AddGoldGateway addGoldGateway,
                               Func<bool> piggyBankIsEnabled)
        {
            this.widget = widget;
            this.piggyBankIsEnabled = piggyBankIsEnabled;
            
            PiggyBankConfigurationProvider.SetUrlResolver(urlResolver);
            PiggyBankConfigurationProvider.SetHttpGateway(httpGateway);
            PiggyBankConfigurationProvider.SetNavigator(navigator);
            PiggyBankConfigurationProvider.SetErrorPublisher(errorPublisher);
            // The only dependency built here; the others are stored exactly as passed in.
            PiggyBankConfigurationProvider.SetPiggyBankLogger(new PiggyBankLogger(eventLogger));
            PiggyBankConfigurationProvider.SetRetrievePriceGateway(piggyBankRetrievePriceGateway);
            PiggyBankConfigurationProvider.SetOpenPiggyBankGateway(piggyBankOpenGateway);
            PiggyBankConfigurationProvider.SetGetGoldGateway(getGoldGateway);
            PiggyBankConfigurationProvider.SetAddGoldGateway(addGoldGateway);
            PiggyBankConfigurationProvider.SetPiggyBankNavigatorGateway(piggyBankNavigatorGateway);
            
            navigator.RegisterPrefabs(PiggyBankPrefabsProvider.ProvidePiggyBankPrefabsMapping());
        }

        public virtual void Show()
        {
            widget.SetActive(piggyBankIsEnabled());
        }
        
        /// <summary>
        /// Each flag the widget emits becomes a Func&lt;bool&gt;, and nothing in it runs until the
        /// subscriber invokes it.
        /// </summary>
        public virtual UniRx.IObservable<Func<bool>> Update()
        {
            return widget.DoUpdate().Select(UpdateAction);
        }

        /// <summary>
        /// With no update the checker just returns true. With an update it opens the piggy bank
        /// screen through the widget and returns false. For example, DoUpdate emitting true yields
        /// a function that shows the screen when called.
        /// </summary>
        private Func<bool> UpdateAction(bool hasUpdate)
        {
            Func<bool> updateСhecker = () => true;
            if (hasUpdate)
            {
                updateСhecker = () =>
                {
                    widget.ShowScreen();
                    return false;
                };
            }

            return updateСhecker;
        }
    }
}
