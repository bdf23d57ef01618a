/*
 * Fills the home header and keeps it current. Present shows the view, the profile and the
 * inventory, redraws gold and lives on each inventory change, and loads the Elo only when the
 * feature is on. Hide disposes every subscription, including those of the lives counter, which
 * shares the same disposer, and then hides the view.
 */
using Functional.Maybe;
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Inventory.Core.Presentation;
using Garvotor.Sylania.Rating.Core.Services;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Utilities.Rx;
using UniRx;

namespace Garvotor.Sylania.UserHeader.Presentation
{
    /// <summary>
    /// The header over the home screen: the player's profile, gold, lives and (when Elo rating is
    /// on) the player's Elo. Gold and lives follow every change of the inventory while it shows.
    /// </summary>
    public class UserHeaderPresenter
    {
        private readonly GetCurrency getCurrency;
        private readonly PlayerDetails playerDetails;
        private readonly UserHeaderView view;
        private readonly InventoryService inventoryService;
        private readonly EloRatingService eloRatingService;
        private readonly FeatureChecker featureChecker;
        private readonly LivesCounterWidgetPresenter livesCounter;
        private readonly Disposer subscriptions = new Disposer();

        public UserHeaderPresenter(GetCurrency getCurrency, PlayerDetails playerDetails, UserHeaderView view,
            LivesCounterWidgetFactory livesCounterWidgetFactory, InventoryService inventoryService,
            EloRatingService eloRatingService, FeatureChecker featureChecker)
        {
            this.getCurrency = getCurrency;
            this.playerDetails = playerDetails;
            this.view = view;
            this.inventoryService = inventoryService;
            this.eloRatingService = eloRatingService;
            this.featureChecker = featureChecker;
            // The counter is created once here, not on each Present, and it is handed the shared
            // disposer.
            livesCounter = livesCounterWidgetFactory.Create(view.GetLivesCounterWidget(), subscriptions);
        }

        public void OnSettings(System.Action open)
        {
            // Each call adds another handler, so calling it twice runs the action twice per click.
            view.onSettingsButtonClick += open;
        }

        public void Present()
        {
            view.Show();
            playerDetails.GetProfile().Do(profile => view.GetUserLevelWidget().Show(profile));
            // Drawn once now, because the change stream is subscribed only after this; each later
            // change redraws both values.
            ShowInventory();
            subscriptions.Add(inventoryService.OnInventoryChange().Subscribe(_ => ShowInventory()));
            ShowElo();
        }

        public void Hide()
        {
            subscriptions.Dispose();
            view.Hide();
        }

        private void ShowInventory()
        {
            view.SetGold(getCurrency.Execute(Currency.Gold));
            // Lives are drawn from the VIP flag and the lives pass, and both are read again on
            // each redraw.
            livesCounter.Present(playerDetails.IsVip(), inventoryService.GetPass(Currency.Lives));
        }

        private void ShowElo()
        {
            var eloEnabled = featureChecker.IsEloRatingEnabled();
            // The container is switched on or off before any value arrives, and the feature flag
            // is read once per Present.
            view.SetEloActive(eloEnabled);
            if (eloEnabled)
            {
                subscriptions.Add(eloRatingService.FindElo()
                    .Subscribe(elo => elo.Do(rating => view.SetElo(rating.Value))));
            }
        }
    }
}
