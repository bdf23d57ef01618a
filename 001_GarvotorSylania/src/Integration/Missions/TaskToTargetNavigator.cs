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
    /// A task's "go" button: every game mode target opens the new game popup, or the out-of-lives
    /// popup when the player has no life to start a game; a task without a target does nothing.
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
