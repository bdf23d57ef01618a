/*
 * Decides for each shop currency whether the shop may offer it, and asks FeaturesService only for
 * the four power-up currencies. Currency here is the shop's enum, aliased so that it wins over the
 * inventory namespace's own Currency.
 */
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Shop.Core.Shared;
using Currency = Garvotor.Sylania.Shop.Domain.Currency;

namespace Garvotor.Sylania.Integration.Shop
{
    /// <summary>
    /// A shop currency is enabled unless it is a power-up whose feature is switched off.
    /// </summary>
    public class IsFeatureEnabledModuleGateway : IsFeatureEnabledGateway
    {
        private readonly FeaturesService featuresService;

        public IsFeatureEnabledModuleGateway(FeaturesService featuresService)
        {
            this.featuresService = featuresService;
        }

        public bool Execute(Currency currency)
        {
            // Example: Bombs with the bomb feature off gives false, while Gold or any other
            // currency not listed gives true.
            switch (currency)
            {
                case Currency.Bombs:
                    return featuresService.IsBombEnabled();
                case Currency.Skips:
                    return featuresService.IsSkipQuestionEnabled();
                case Currency.DoubleGuesses:
                    return featuresService.IsDoubleGuessEnabled();
                case Currency.ExtraTimes:
                    return featuresService.IsExtraTimeEnabled();
                default:
                    return true;
            }
        }
    }
}
