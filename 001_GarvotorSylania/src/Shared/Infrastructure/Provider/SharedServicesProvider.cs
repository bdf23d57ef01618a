/*
 * Builds the shared services lazily: each Provide method asks DependencyProvider for an instance
 * under its type and, on the first call only, runs a factory that may call other Provide methods,
 * so asking for Metrics first also builds PlayerDetails and SettingsRepository. All state lives in
 * DependencyProvider's single static dictionary, which the partial authentication file also uses
 * through ProvideFriendsService and ProvideMetrics. Where a Unity or Android class implements an
 * interface, the type argument is written out so the instance is stored under the interface; left
 * to inference, T would be the concrete class and a Get of the interface would miss it.
 */
using System;
using Garvotor.Sylania.AppConfiguration.Infraestructure.Provider;
using Garvotor.Sylania.AppConfiguration.Service;
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.Authentication.Core.Domain;
using Garvotor.Sylania.Authentication.Core.Infrastructure;
using Garvotor.Sylania.Friends.Core.Domain;
using Garvotor.Sylania.Notifications.Core;
using Garvotor.Sylania.Notifications.Infrastructure;
using Garvotor.Sylania.PlayerSettings.Core;
using Garvotor.Sylania.PlayerSettings.Infrastructure;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Utils.UniqueId;
using UniRx;

namespace Garvotor.Sylania.Shared.Infrastructure.Provider
{
    /// <summary>
    /// The services every module shares, each built on its first call and kept in
    /// DependencyProvider under the type it is returned as, so every caller gets the same one.
    /// </summary>
    public static partial class SharedServicesProvider
    {
        /// <summary>
        /// Passed as is to Metrics as its first argument.
        /// </summary>
        private const string AmplitudeKey = "AMPLITUDE_KEY";

        /// <summary>
        /// T is inferred as Metrics from the lambda, so the instance is stored under Metrics.
        /// </summary>
        public static Metrics ProvideMetrics()
        {
            return DependencyProvider.GetOrInstanciate(() => new Metrics(AmplitudeKey, ProvidePlayerDetails()));
        }

        public static PlayerDetails ProvidePlayerDetails()
        {
            return DependencyProvider.GetOrInstanciate<PlayerDetails>(
                () => new UnityPlayerDetails(ProvideSettingsRepository()));
        }

        public static SettingsRepository ProvideSettingsRepository()
        {
            return DependencyProvider.GetOrInstanciate<SettingsRepository>(() => new UnitySettingsRepository());
        }

        public static SessionStore ProvideSessionStore()
        {
            return DependencyProvider.GetOrInstanciate<SessionStore>(() => new UnitySessionStore());
        }

        public static PushNotifications ProvidePushNotifications()
        {
            return DependencyProvider.GetOrInstanciate<PushNotifications>(() => new AndroidPushNotifications());
        }

        public static UniqueIdProvider ProvideUniqueIdProvider()
        {
            return DependencyProvider.GetOrInstanciate(() => new UniqueIdProvider());
        }

        public static ApiEnvironments ProvideApiEnvironments()
        {
            return DependencyProvider.GetOrInstanciate(() => new ApiEnvironments());
        }

        public static UrlResolver ProvideUrlResolver()
        {
            // Shares the ApiEnvironments and PlayerDetails instances with every other caller of
            // their providers.
            return DependencyProvider.GetOrInstanciate<UrlResolver>(
                () => new LocalUrlResolver(ProvideApiEnvironments(), ProvidePlayerDetails()));
        }

        public static HttpGateway ProvideHttpGateway()
        {
            // The gateway is built without a relogin service, so a 403 is not retried until
            // SetReloginService is called on the UnityHttpGateway.
            return DependencyProvider.GetOrInstanciate<HttpGateway>(() => new UnityHttpGateway(ProvideSessionStore()));
        }

        public static AuthenticationGateway ProvideAuthenticationGateway()
        {
            return DependencyProvider.GetOrInstanciate<AuthenticationGateway>(
                () => new HttpAuthenticationGateway(ProvideUrlResolver(), ProvideHttpGateway()));
        }

        public static ABTestingService ProvideABTestingService()
        {
            return DependencyProvider.GetOrInstanciate<ABTestingService>(
                () => new DefaultABTestingService(ProvidePlayerDetails()));
        }

        public static AppConfigService ProvideAppConfigService()
        {
            // Delegates each call to AppConfigurationServiceProvider and stores nothing in
            // DependencyProvider itself.
            return AppConfigurationServiceProvider.ProvideAppConfigService();
        }

        public static FeatureChecker ProvideFeatureChecker()
        {
            // The first call also brings in the A/B testing service and, through it,
            // PlayerDetails, building them if no earlier call has.
            return DependencyProvider.GetOrInstanciate(
                () => new FeatureChecker(ProvideAppConfigService(), ProvideABTestingService()));
        }

        /// <summary>
        /// The subject every module publishes its errors into; the API error alert listens to it.
        /// </summary>
        public static Subject<Exception> ProvideErrorPublisher()
        {
            // Stored under Subject<Exception>, so any other code that asks DependencyProvider for
            // that type gets this same subject.
            return DependencyProvider.GetOrInstanciate(() => new Subject<Exception>());
        }

        public static LocalPersistence ProvideLocalPersistence()
        {
            return DependencyProvider.GetOrInstanciate<LocalPersistence>(() => new UnityLocalPersistence());
        }

        /// <summary>
        /// Only the first call's clock and gateway are used; later calls get the same service.
        /// </summary>
        public static FriendService ProvideFriendsService(Clock clock, FriendsGateway friendsGateway)
        {
            // The FriendsRepository is created inside the factory, so it exists once, tied to the
            // first call's clock.
            return DependencyProvider.GetOrInstanciate(
                () => new FriendService(new FriendsRepository(clock), ProvidePlayerDetails(), friendsGateway));
        }
    }
}
