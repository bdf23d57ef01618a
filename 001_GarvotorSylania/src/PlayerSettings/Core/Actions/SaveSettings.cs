/*
 * Builds the three server-side toggles from the locally stored settings and sends them through the
 * settings gateway. Once the save emits, it caches exactly what was sent, so later reads of the
 * remote cache match the server. The result is wrapped with PublishError and the injected
 * exception observer.
 */
using System;
using Garvotor.Sylania.PlayerSettings.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.PlayerSettings.Core.Actions
{
    public class SaveSettings
    {
        private readonly SettingsRepository settingsRepository;
        private readonly RemoteSettingsCache remoteSettingsCache;
        private readonly SettingsGateway settingsGateway;
        private readonly IObserver<Exception> errorPublisher;

        protected SaveSettings()
        {
        }

        public SaveSettings(SettingsRepository settingsRepository, RemoteSettingsCache remoteSettingsCache, 
            SettingsGateway settingsGateway, IObserver<Exception> errorPublisher)
        {
            this.settingsRepository = settingsRepository;
            this.remoteSettingsCache = remoteSettingsCache;
            this.settingsGateway = settingsGateway;
            this.errorPublisher = errorPublisher;
        }

        public virtual IObservable<Unit> Execute()
        {
            // The three values are read synchronously when Execute is called, not later when the
            // returned observable is subscribed to.
            var remoteSettings = new RemoteSettings(
                settingsRepository.Get(ToggleProperty.MailNews),
                settingsRepository.Get(ToggleProperty.ShowMyFacebookName),
                settingsRepository.Get(ToggleProperty.ShowMyFacebookPicture));
            
            return settingsGateway
                .SaveSettings(remoteSettings)
                .Do(_ => remoteSettingsCache.Put(remoteSettings))
                .PublishError(errorPublisher);
        }
    }
}
