/*
 * Loads the user's settings. Remote settings come from the cache when present; otherwise they are
 * fetched from the gateway and stored in the cache. The three remote toggles are written into the
 * local settings repository, and UserSettings is then built from seven toggles read back from that
 * repository. This joins the local sound, music, vibration and notification-sound values with the
 * remote ones.
 */
using System;
using Garvotor.Sylania.PlayerSettings.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.PlayerSettings.Core.Actions
{
    public class RetrieveSettings
    {   
        private readonly SettingsGateway settingsGateway;
        private readonly IObserver<Exception> errorPublisher;
        private readonly SettingsRepository settingsRepository;
        private readonly RemoteSettingsCache remoteSettingsCache;

        protected RetrieveSettings()
        {

        }

        public RetrieveSettings(SettingsRepository settingsRepository, RemoteSettingsCache remoteSettingsCache,  SettingsGateway settingsGateway,
            IObserver<Exception> errorPublisher)
        {
            this.settingsRepository = settingsRepository;
            this.remoteSettingsCache = remoteSettingsCache;
            this.settingsGateway = settingsGateway;
            this.errorPublisher = errorPublisher;
        }

        public virtual IObservable<UserSettings> Execute()
        {
            // When the cache holds a value, Observable.Return emits it once; when it holds
            // Nothing, Fetch is used instead. Errors from either path, or from MakeSettings, go
            // through PublishError to errorPublisher.
            return remoteSettingsCache.Get().SelectOrElse(Observable.Return, Fetch)
                .Select(MakeSettings).PublishError(errorPublisher);
        }
        
        private IObservable<RemoteSettings> Fetch()
        {
            // Do stores each fetched value in the cache before MakeSettings sees it; a failed
            // fetch stores nothing, so the next Execute fetches again.
            return settingsGateway.RetrieveRemoteSettings().Do(remoteSettingsCache.Put);
        }
        
        private UserSettings MakeSettings(RemoteSettings remoteSettings)
        {
            // These writes come before the reads below, so the returned settings reflect the
            // remote values, which are also kept locally on every call.
            settingsRepository.Set(ToggleProperty.MailNews, remoteSettings.MailNews);
            settingsRepository.Set(ToggleProperty.ShowMyFacebookName, remoteSettings.FacebookShowMyName);
            settingsRepository.Set(ToggleProperty.ShowMyFacebookPicture, remoteSettings.FacebookShowMyPhoto);

            return new UserSettings(
                settingsRepository.Get(ToggleProperty.Sound),
                settingsRepository.Get(ToggleProperty.Music),
                settingsRepository.Get(ToggleProperty.Vibration),
                settingsRepository.Get(ToggleProperty.NotificationSound),
                settingsRepository.Get(ToggleProperty.MailNews),
                settingsRepository.Get(ToggleProperty.ShowMyFacebookName),
                settingsRepository.Get(ToggleProperty.ShowMyFacebookPicture)
            );
        }
    }
}
