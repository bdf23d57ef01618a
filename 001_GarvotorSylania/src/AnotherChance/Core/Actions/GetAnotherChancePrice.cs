/*
 * Builds the price of the next another chance on each call, from the classic mode's another chance
 * cost in the app settings and the count held by the uses repository.
 */
using Garvotor.Sylania.AnotherChance.Core.Domain;
using Garvotor.Sylania.AppSettings.Core.Domain.Services;
using Garvotor.Sylania.Shared.Core;

namespace Garvotor.Sylania.AnotherChance.Core.Actions
{
    /// <summary>
    /// The price of the next another chance, as the classic game's settings give it.
    /// </summary>
    public class GetAnotherChancePrice
    {
        private readonly AppSettingsService appSettingsService;
        private readonly AnotherChanceUsesRepository usesRepository;

        /// <summary>
        /// Leaves both fields null, so Execute throws unless a subclass overrides it.
        /// </summary>
        protected GetAnotherChancePrice()
        {
        }

        public GetAnotherChancePrice(AppSettingsService appSettingsService, AnotherChanceUsesRepository usesRepository)
        {
            this.appSettingsService = appSettingsService;
            this.usesRepository = usesRepository;
        }

        public virtual AnotherChancePrice Execute()
        {
            // The price is the flat settings cost, not scaled by uses here. With the PlayerPrefs
            // repositories, TimesUsed is 1 before any use.
            return new AnotherChancePrice(appSettingsService.Get().ClassicMode.AnotherChance.Cost, usesRepository.Get());
        }
    }
}
