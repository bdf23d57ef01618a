/*
 * Supplies the remote API gateway, the rules service and the navigator. The gateway is an
 * HttpStreaksModeApiGateway built from the URL resolver and HTTP gateway, and the rules service
 * wraps a new UnityStreaksRepository. ProvideStreaksModeNavigator returns only what
 * SetStreaksModeNavigator stored.
 */
using Garvotor.Sylania.Shared.Infrastructure.Provider;
using Garvotor.Sylania.StreaksMode.Core;
using Garvotor.Sylania.StreaksMode.Presentation;
using Garvotor.Sylania.StreaksMode.Presentation.Navigation;

namespace Garvotor.Sylania.StreaksMode.Infrastructure.Provider
{
    public static class StreaksModeServiceProvider
    {
        public static StreaksModeGateway ProvideGateway()
        {
            return DependencyProvider.GetOrInstanciate<StreaksModeGateway>(() =>
            {
                // Callers see only the StreaksModeGateway type. The URL resolver and HTTP gateway
                // it is built from must already be registered through
                // StreaksModeConfigurationProvider.
                return new HttpStreaksModeApiGateway(StreaksModeConfigurationProvider.ProvideUrlResolver(),
                                                     StreaksModeConfigurationProvider.ProvideHttpGateway());
            });
        }

        public static StreaksRulesPresenterService ProvideRulesService()
        {
            return DependencyProvider.GetOrInstanciate<StreaksRulesPresenterService>(() =>
            {
                // Each time this factory runs it creates its own UnityStreaksRepository for the
                // rules service.
                return new StreaksRulesPresenterService(new UnityStreaksRepository());
            });
        }

        public static void SetStreaksModeNavigator(StreaksModeMainNavigator streaksModeNavigator)
        {
            DependencyProvider.Set<StreaksModeMainNavigator>(streaksModeNavigator);
        }

        public static StreaksModeMainNavigator ProvideStreaksModeNavigator()
        {
            return DependencyProvider.Get<StreaksModeMainNavigator>();
        }
    }
}
