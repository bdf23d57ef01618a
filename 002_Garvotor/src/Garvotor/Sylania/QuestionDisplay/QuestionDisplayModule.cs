/*
 * Wires the question-display feature in. Init stores the sound player, the debug toggles, the
 * power-ups and game-language gateways and the navigator in ConfigurationProvider. It then hands
 * the navigator this feature's prefab mapping.
 */
using Garvotor.Sylania.QuestionDisplay.Infrastructure.Providers;
using Garvotor.Sylania.QuestionDisplay.Shared;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shared.UnityDelivery;

namespace Garvotor.Sylania.QuestionDisplay
{
    public static class QuestionDisplayModule
    {
        public static void Init(SoundPlayer soundPlayer, DebugTogglesGateway debugTogglesGateway,
            PowerUpsGateway powerUpsGateway, GameLanguageGateway gameLanguageGateway,
            Navigator navigator)
        {
            ConfigurationProvider.Set(soundPlayer);
            ConfigurationProvider.Set(debugTogglesGateway);
            ConfigurationProvider.Set(powerUpsGateway);
            ConfigurationProvider.Set(gameLanguageGateway);
            ConfigurationProvider.Set(navigator);
            navigator.RegisterPrefabs(PrefabsProvider.ProvidePrefabsMapping());
        }
    }
}
