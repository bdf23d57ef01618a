/*
 * Retrieves and saves remote settings, looks up the country and saves account settings. The
 * password is a Maybe, so an account save can omit it while still sending username and country.
 */
using Garvotor.Sylania.PlayerSettings.Core.Actions.Messages;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.PlayerSettings.Core.Domain
{
    public interface SettingsGateway
    {
        IObservable<RemoteSettings> RetrieveRemoteSettings();

        IObservable<Unit> SaveSettings(RemoteSettings remoteSettings);

        IObservable<string> GetCountry();

        IObservable<SaveUserAccountSettingsResult> SaveUserAccountSettings(string userName, Maybe<string> password, string country);
    }
}
