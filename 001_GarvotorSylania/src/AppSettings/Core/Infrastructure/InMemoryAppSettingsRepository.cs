using UniRx;

namespace Garvotor.Sylania.AppSettings.Core.Infrastructure
{
    /// <summary>
    /// Keeps the settings the gateway last brought; reading before a fetch gives null.
    /// </summary>
    public class InMemoryAppSettingsRepository
    {
        private readonly AppSettingsGateway gateway;
        private Domain.AppSettings appSettings;

        public InMemoryAppSettingsRepository(AppSettingsGateway gateway)
        {
            this.gateway = gateway;
        }

        public virtual IObservable<Unit> Fetch()
        {
            return gateway.RetrieveAppSettings()
                .Do(settings => appSettings = settings)
                .AsUnitObservable();
        }

        public virtual Domain.AppSettings Get()
        {
            return appSettings;
        }
    }
}
