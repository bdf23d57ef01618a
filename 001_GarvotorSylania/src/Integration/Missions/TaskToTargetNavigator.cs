using Garvotor.Sylania.Home.Presentation;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Inventory.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.LuckySpin.Presentation.Navigation;
using Garvotor.Sylania.Missions.Core;
using Garvotor.Sylania.Missions.Shared;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Presentation.Navigation;

namespace Garvotor.Sylania.Integration.Missions
{
    /// <summary>
    /// A mission task's "go" button: the new game popup to play the task's game, or the
    /// out-of-lives popup when the player has no life to start one. The navigator, loader, metrics
    /// and lucky spin navigator Context passes are not needed for these.
    /// </summary>
    public class TaskToTargetNavigator : TaskToTargetNavigatorGateway
    {
        private readonly HasEnoughLives hasEnoughLives;
        private readonly OutOfLivesPresenter outOfLivesPresenter;
        private readonly NewGamePopupPresenter newGamePopupPresenter;

        public TaskToTargetNavigator(Navigator navigator, LoaderView loaderView, HasEnoughLives hasEnoughLives,
            OutOfLivesPresenter outOfLivesPresenter, NewGamePopupPresenter newGamePopupPresenter, Metrics metrics,
            LuckySpinNavigator luckySpinNavigator)
        {
            this.hasEnoughLives = hasEnoughLives;
            this.outOfLivesPresenter = outOfLivesPresenter;
            this.newGamePopupPresenter = newGamePopupPresenter;
        }

        public void Navigate(TaskTarget target)
        {
            if (target == TaskTarget.NO_TARGET)
            {
                return;
            }

            if (!hasEnoughLives.Execute())
            {
                outOfLivesPresenter.Present(OutOfLivesReferral.Missions);
                return;
            }

            newGamePopupPresenter.Present(Metrics.GamesNavigationLocation.Mission);
        }
    }
}
