/*
 * Routes a quest's target to a screen. Navigate picks by target, and every target other than no
 * target and the lucky spin goes through StartGame, which checks lives before it opens the new
 * game popup. No state is kept between calls, so each call reads the player's lives afresh.
 */
using Garvotor.Sylania.Home.Presentation;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Inventory.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.LuckySpin.Presentation.Navigation;
using Garvotor.Sylania.Quests.Presentation;
using Garvotor.Sylania.Quests.Shared;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using UniRx;

namespace Garvotor.Sylania.Integration.Quests
{
    /// <summary>
    /// A quest's "go" button: the lucky spin for its quests, otherwise the new game popup, or the
    /// out-of-lives popup when the player has no life to start a game. The navigator, loader and
    /// metrics Context passes are not needed for these.
    /// </summary>
    public class QuestGoToTargetNavigator : QuestGoToTargetNavigatorGateway
    {
        private readonly LuckySpinNavigator luckySpinNavigator;
        private readonly HasEnoughLives hasEnoughLives;
        private readonly OutOfLivesPresenter outOfLivesPresenter;
        private readonly NewGamePopupPresenter newGamePopupPresenter;

        public QuestGoToTargetNavigator(Navigator navigator, LuckySpinNavigator luckySpinNavigator,
            LoaderView loaderView, HasEnoughLives hasEnoughLives, OutOfLivesPresenter outOfLivesPresenter,
            NewGamePopupPresenter newGamePopupPresenter, Metrics metrics)
        {
            this.luckySpinNavigator = luckySpinNavigator;
            this.hasEnoughLives = hasEnoughLives;
            this.outOfLivesPresenter = outOfLivesPresenter;
            this.newGamePopupPresenter = newGamePopupPresenter;
        }

        public void Navigate(QuestTarget target)
        {
            // A QuestTarget member without a case here falls into default and so starts a game.
            switch (target)
            {
                case QuestTarget.NO_TARGET:
                    return;
                case QuestTarget.LUCKY_SPIN:
                    // The navigation observable is subscribed and its result dropped, so Navigate
                    // returns without waiting for the roulette to open.
                    luckySpinNavigator.OnEnterRoulette().Subscribe();
                    return;
                default:
                    StartGame();
                    return;
            }
        }

        private void StartGame()
        {
            // Only game targets check lives: the lucky spin opens even when the player has none.
            if (!hasEnoughLives.Execute())
            {
                // The referral is Missions, as in the missions navigator, even though the call
                // comes from a quest.
                outOfLivesPresenter.Present(OutOfLivesReferral.Missions);
                return;
            }

            // The popup is logged under the Mission location whatever game target the quest named.
            newGamePopupPresenter.Present(Metrics.GamesNavigationLocation.Mission);
        }
    }
}
