/*
 * Acts on the screen and product events of DynamicLinksService, not on friend invitations. A
 * "shop" screen link opens the shop popup. A "battle" link refreshes the duel behind the loader,
 * then resumes it or opens the lobby. A product link waits for the shop's products before starting
 * that purchase.
 */
using Garvotor.Sylania.AppLinks.Domain;
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.BattleMode.Infraestructure;
using Garvotor.Sylania.BattleMode.Presentation.Navigators;
using Garvotor.Sylania.Bingo;
using Garvotor.Sylania.Loader.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shop.Presentation;
using Garvotor.Sylania.Shop.Services;
using UniRx;

namespace Garvotor.Sylania.AppLinks.Presentation
{
    /// <summary>
    /// Opens what a link that started the game names: a product link starts that product's
    /// purchase, a screen link opens the shop or the player's duel. Other screens are left alone.
    /// </summary>
    public class DynamicLinksDeeplinking
    {
        private const string ShopScreen = "shop";
        private const string BattleScreen = "battle";

        private readonly ShopService shopService;
        private readonly ShopNavigator shopNavigator;
        private readonly BattleNavigator battleNavigator;
        private readonly RefreshBattle refreshBattle;
        private readonly WillyLoaderView willyLoader;

        public DynamicLinksDeeplinking(DynamicLinksService dynamicLinksService, ShopService shopService,
            Navigator navigator, ShopNavigator shopNavigator, BattleNavigator battleNavigator,
            RefreshBattle refreshBattle, WillyLoaderView willyLoader, BingoConfigurationFetcher configurationFetcher)
        {
            this.shopService = shopService;
            this.shopNavigator = shopNavigator;
            this.battleNavigator = battleNavigator;
            this.refreshBattle = refreshBattle;
            this.willyLoader = willyLoader;
            // Handlers are attached at construction, so links raised before this object exists are
            // not acted on here.
            dynamicLinksService.OnDeeplinkToScreen += GoToScreen;
            dynamicLinksService.OnDeeplinkToProduct += GoToProduct;
        }

        private void GoToScreen(string location)
        {
            // Matching is exact and case-sensitive: "Shop" or "shop/" opens nothing.
            if (location == ShopScreen)
            {
                // Subscribe only starts the popup flow, and its result is not used.
                shopNavigator.OnShopPopupRequested(ShopLocation.InApp).Subscribe();
            }
            else if (location == BattleScreen)
            {
                // The loader is shown while the duel refresh runs. For each Maybe emitted, a
                // battle with a value is resumed, and an empty one sends the player to the lobby.
                refreshBattle.Execute(BattleMatchMode.DUEL)
                    .ShowLoading(willyLoader)
                    .SelectMany(battle => battle.HasValue
                        ? battleNavigator.NavigateToResumedGame(battle.Value)
                        : battleNavigator.NavigateToLobby())
                    .Subscribe();
            }
        }

        private void GoToProduct(string productId)
        {
            // InitiatePurchase runs once for each value this observable emits, with the product id
            // taken from the link and not checked against the configured products here.
            shopService.GetConfiguredProductsAfterInitialization()
                .Subscribe(_ => shopService.InitiatePurchase(productId));
        }
    }
}
