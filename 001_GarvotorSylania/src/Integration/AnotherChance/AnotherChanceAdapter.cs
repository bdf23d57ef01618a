/*
 * Connects the game modes to the another chance module. Present checks the classic feature switch
 * and then opens the presenter with two callbacks. TryToPay checks the gold and spends it. The
 * second callback opens the shop popup when the player tries to buy without enough gold. The
 * presenter's result is then reduced to a bool. Prepare requests the rewarded video before the
 * offer is shown, and ResetPrice starts the uses over through the reset action.
 */
using Garvotor.Sylania.AnotherChance.Core.Domain;
using Garvotor.Sylania.AnotherChance.Presentation;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.UnityDelivery.Ads;
using Garvotor.Sylania.Shop.Presentation;
using UniRx;

namespace Garvotor.Sylania.Integration.AnotherChance
{
    /// <summary>
    /// The another chance as the game modes use it: the offer (by video or for gold, paid from
    /// the inventory, with the shop popup when gold runs short), the video asked for in advance,
    /// and the count of uses started over.
    /// </summary>
    public class AnotherChanceAdapter
    {
        /// <summary>
        /// This placement key is the same one the rewarded video gateway uses to check whether the
        /// video is ready, so a change must be made in both places.
        /// </summary>
        private const string AnotherChancePlacement = "another-chance-reward";

        private readonly AnotherChancePresenter anotherChancePresenter;
        private readonly AnotherChanceUsesRepository usesRepository;
        private readonly ResetAnotherChance resetAnotherChance;
        private readonly HasEnoughCurrency hasEnoughCurrency;
        private readonly SubstractCurrency substractCurrency;
        private readonly ConsumablesRepository consumablesRepository;
        private readonly RewardedVideoService rewardedVideoService;
        private readonly FeatureChecker featureChecker;
        private readonly ShopNavigator shopNavigator;
        private readonly Metrics metrics;

        public AnotherChanceAdapter(AnotherChancePresenter anotherChancePresenter,
            AnotherChanceUsesRepository usesRepository, ResetAnotherChance resetAnotherChance,
            HasEnoughCurrency hasEnoughCurrency, SubstractCurrency substractCurrency,
            ConsumablesRepository consumablesRepository, RewardedVideoService rewardedVideoService,
            FeatureChecker featureChecker, ShopNavigator shopNavigator, Metrics metrics)
        {
            this.anotherChancePresenter = anotherChancePresenter;
            this.usesRepository = usesRepository;
            this.resetAnotherChance = resetAnotherChance;
            this.hasEnoughCurrency = hasEnoughCurrency;
            this.substractCurrency = substractCurrency;
            this.consumablesRepository = consumablesRepository;
            this.rewardedVideoService = rewardedVideoService;
            this.featureChecker = featureChecker;
            this.shopNavigator = shopNavigator;
            this.metrics = metrics;
        }

        /// <summary>
        /// Emits true when the player took the another chance, false when it was let go or
        /// another chances are switched off.
        /// </summary>
        public IObservable<bool> Present(Metrics.Placement placement, ShopLocation shopLocation, SubstractedAt location)
        {
            if (!featureChecker.IsAnotherChanceForClassicEnabled())
            {
                // When the feature is off, no offer is shown and the observable emits false at
                // once.
                return Observable.Return(false);
            }

            // The shop callback subscribes to the popup itself, because it is a plain action and
            // nothing else subscribes to the observable it gets back. Every result other than Used
            // maps to false.
            return anotherChancePresenter
                .Present(placement, price => TryToPay(price, placement, location),
                    () => shopNavigator.OnShopPopupRequested(shopLocation).Subscribe())
                .Select(result => result == Result.Used);
        }

        public void Prepare()
        {
            rewardedVideoService.Request(AnotherChancePlacement);
        }

        public void ResetPrice()
        {
            resetAnotherChance.Execute();
        }

        /// <summary>
        /// When gold is short, only the not-enough-gold metric is sent, nothing is spent, and the
        /// method returns false.
        /// </summary>
        private bool TryToPay(int price, Metrics.Placement placement, SubstractedAt location)
        {
            if (!hasEnoughCurrency.Execute(Currency.Gold, price))
            {
                metrics.NotEnoughGold();
                return false;
            }

            // The metric reads the uses count before Use adds this one. On a player's second use
            // it reports 1 together with the price.
            metrics.UseAnotherChance(usesRepository.Get(), price, placement);
            substractCurrency.Execute(Currency.Gold, price, SubstractReason.AnotherChance, location);
            // Besides spending the gold, the code adds the price under gold to the consumables
            // repository, which battle mode reads back through Take.
            consumablesRepository.Add(Currency.Gold, price);
            usesRepository.Use();
            return true;
        }
    }
}
