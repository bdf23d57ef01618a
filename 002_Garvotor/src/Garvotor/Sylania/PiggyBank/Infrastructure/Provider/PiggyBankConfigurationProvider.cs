/*
 * Static registry that PiggyBankModule fills at construction and the rest of the feature reads
 * from. Each Set method stores one collaborator in the shared DependencyProvider, and its paired
 * Provide method reads it back by type. A pair must use the same type for the lookup to find its
 * value, so the error publisher is stored and fetched as Subject<Exception>, though callers
 * receive it only as IObserver<Exception>.
 */
using Garvotor.Sylania.PiggyBank.Core.Domain;
using Garvotor.Sylania.PiggyBank.Core.Domain.Gateway;
using Garvotor.Sylania.PiggyBank.Shared;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure.Provider;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using UniRx;

namespace Garvotor.Sylania.PiggyBank.Infrastructure.Provider
{
    internal static class PiggyBankConfigurationProvider
    {
        internal static void SetUrlResolver(UrlResolver urlResolver)
        {
            DependencyProvider.Set(urlResolver);
        }

        internal static UrlResolver ProvideUrlResolver()
        {
            return DependencyProvider.Get<UrlResolver>();
        }

        internal static void SetHttpGateway(HttpGateway httpGateway)
        {
            DependencyProvider.Set(httpGateway);
        }

        internal static HttpGateway ProvideHttpGateway()
        {
            return DependencyProvider.Get<HttpGateway>();
        }
        
        /// <summary>
        /// Stored under the concrete Subject type, which is the type ProvideErrorPublisher looks
        /// up.
        /// </summary>
        internal static void SetErrorPublisher(Subject<System.Exception> errorPublisher)
        {
            DependencyProvider.Set(errorPublisher);
        }

        /// <summary>
        /// Looks up Subject&lt;Exception&gt;, the type SetErrorPublisher stores, and hands it out
        /// only through its IObserver&lt;Exception&gt; side, so readers can push errors but not
        /// subscribe.
        /// </summary>
        internal static IObserver<System.Exception> ProvideErrorPublisher()
        {
            return DependencyProvider.Get<Subject<System.Exception>>();
        } 
        
        internal static void SetNavigator(Navigator navigator)
        {
            DependencyProvider.Set(navigator);
        }

        internal static Navigator ProvideNavigator()
        {
            return DependencyProvider.Get<Navigator>();
        }
        
        /// <summary>
        /// The navigator, price, open and gold gateways come from the host through PiggyBankModule
        /// and are stored as passed.
        /// </summary>
        internal static void SetPiggyBankNavigatorGateway(PiggyBankNavigatorGateway piggyBankNavigatorGateway)
        {
            DependencyProvider.Set(piggyBankNavigatorGateway);
        }

        internal static PiggyBankNavigatorGateway ProvidePiggyBankNavigatorGateway()
        {
            return DependencyProvider.Get<PiggyBankNavigatorGateway>();
        }

        internal static void SetRetrievePriceGateway(PiggyBankRetrievePriceGateway piggyBankRetrievePriceGateway)
        {
            DependencyProvider.Set(piggyBankRetrievePriceGateway);
        }

        internal static PiggyBankRetrievePriceGateway ProvideRetrievePriceGateway()
        {
            return DependencyProvider.Get<PiggyBankRetrievePriceGateway>();
        }

        internal static void SetOpenPiggyBankGateway(PiggyBankOpenGateway piggyBankOpenGateway)
        {
            DependencyProvider.Set(piggyBankOpenGateway);
        }

        internal static PiggyBankOpenGateway ProvideOpenPiggyBankGateway()
        {
            return DependencyProvider.Get<PiggyBankOpenGateway>();
        }
        
        internal static void SetGetGoldGateway(GetGoldGateway getGoldGateway)
        {
            DependencyProvider.Set(getGoldGateway);
        }

        internal static GetGoldGateway ProvideGetGoldGateway()
        {
            return DependencyProvider.Get<GetGoldGateway>();
        }
        
        internal static void SetAddGoldGateway(AddGoldGateway addGoldGateway)
        {
            DependencyProvider.Set(addGoldGateway);
        }

        internal static AddGoldGateway ProvideAddGoldGateway()
        {
            return DependencyProvider.Get<AddGoldGateway>();
        }

        /// <summary>
        /// PiggyBankModule builds this logger itself from its EventLogger, unlike the other
        /// entries, which it receives ready-made.
        /// </summary>
        internal static void SetPiggyBankLogger(PiggyBankLogger piggyBankLogger)
        {
            DependencyProvider.Set(piggyBankLogger);
        }

        internal static PiggyBankLogger ProvidePiggyBankLogger()
        {
            return DependencyProvider.Get<PiggyBankLogger>();
        }
    }
}
