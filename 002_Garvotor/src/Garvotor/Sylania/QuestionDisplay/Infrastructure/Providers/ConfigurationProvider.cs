/*
 * Static facade over DependencyProvider for the question display code. Set registers an object
 * under its type T, and each getter requests the instance of one dependency type. Nothing is
 * cached here, so every call goes straight to DependencyProvider.
 */
using Garvotor.Sylania.QuestionDisplay.Shared;
using Garvotor.Sylania.Shared.Infrastructure.Provider;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shared.UnityDelivery;

namespace Garvotor.Sylania.QuestionDisplay.Infrastructure.Providers
{
    public static class ConfigurationProvider
    {
        public static void Set<T>(T singletonObj)
        {
            DependencyProvider.Set<T>(singletonObj);
        }

        public static SoundPlayer GetSoundPlayer()
        {
            return DependencyProvider.Get<SoundPlayer>();
        }

        public static DebugTogglesGateway GetDebugToggles()
        {
            return DependencyProvider.Get<DebugTogglesGateway>();
        }

        public static PowerUpsGateway GetPowerUpsGateway()
        {
            return DependencyProvider.Get<PowerUpsGateway>();
        }

        public static GameLanguageGateway GetGameLanguageGateway()
        {
            return DependencyProvider.Get<GameLanguageGateway>();
        }

        public static Navigator GetNavigator()
        {
            return DependencyProvider.Get<Navigator>();
        }
    }
}
