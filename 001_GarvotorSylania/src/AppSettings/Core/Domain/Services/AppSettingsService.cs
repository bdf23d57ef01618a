using Garvotor.Sylania.AppSettings.Core.Infrastructure;
using UniRx;

namespace Garvotor.Sylania.AppSettings.Core.Domain.Services
{
    /// <summary>
    /// The game's settings from the server: fetched once at log-in (Initialize), then read by the
    /// economy (refill cost, minishop prices, power-up prices) and the game modes.
    /// </summary>
    public class AppSettingsService
    {
        private readonly InMemoryAppSettingsRepository repository;

        protected AppSettingsService()
        {
        }

        public AppSettingsService(InMemoryAppSettingsRepository repository)
        {
            this.repository = repository;
        }

        public virtual IObservable<Unit> Initialize()
        {
            return repository.Fetch();
        }

        public virtual AppSettings Get()
        {
            return repository.Get();
        }

        public virtual MinishopConfig GetMinishopConfig()
        {
            return Get().Minishop;
        }

        /// <summary>
        /// The power-up prices of the classic mode, where power-ups are paid with gold.
        /// </summary>
        public virtual PowerUpsConfig GetPowerUpConfig()
        {
            return Get().ClassicMode.PowerUps;
        }
    }
}
