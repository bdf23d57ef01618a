using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Shop.Core.Shared;
using ShopCurrency = Garvotor.Sylania.Shop.Domain.Currency;

namespace Garvotor.Sylania.Integration.Shop
{
    /// <summary>
    /// A deal's reward can be offered when the inventory has its power-up switched on; gold, lives
    /// and crowns have no switch.
    /// </summary>
    public class IsFeatureEnabledModuleGateway : IsFeatureEnabledGateway
    {
        private readonly FeaturesService featuresService;

        public IsFeatureEnabledModuleGateway(FeaturesService featuresService)
        {
            this.featuresService = featuresService;
        }

        public bool Execute(ShopCurrency currency)
        {
            switch (currency)
            {
                case ShopCurrency.Bombs:
                    return featuresService.IsBombEnabled();
                case ShopCurrency.DoubleGuesses:
                    return featuresService.IsDoubleGuessEnabled();
                case ShopCurrency.Skips:
                    return featuresService.IsSkipQuestionEnabled();
                case ShopCurrency.ExtraTimes:
                    return featuresService.IsExtraTimeEnabled();
                default:
                    return true;
            }
        }
    }
}
