using UniRx;

namespace Garvotor.Sylania.AppSettings.Core
{
    /// <summary>
    /// The game's settings the server hands each player: prices, modes, rewards and features.
    /// </summary>
    public interface AppSettingsGateway
    {
        IObservable<Domain.AppSettings> RetrieveAppSettings();
    }
}
