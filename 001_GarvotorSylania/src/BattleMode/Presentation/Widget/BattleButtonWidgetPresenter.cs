using Functional.Maybe;
using Garvotor.Sylania.BattleMode.Core.Actions;
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.BattleMode.Presentation.Navigators;
using Garvotor.Sylania.Loader.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Utilities.Rx;
using UniRx;

namespace Garvotor.Sylania.BattleMode.Presentation.Widget
{
    /// <summary>
    /// The battle button of the new game popup: it tells whether the player has a battle going,
    /// and a tap resumes that battle or opens the battle lobby.
    /// </summary>
    public class BattleButtonWidgetPresenter
    {
        private readonly BattleButtonWidget view;
        private readonly FeatureChecker featureChecker;
        private readonly LoaderView loader;
        private readonly BattleNavigator navigator;
        private readonly RefreshBattle refreshBattle;
        private readonly RefreshBattle refreshBattleWithCache;
        private readonly Metrics metrics;
        private readonly Disposer subscriptions;
        private Metrics.GamesNavigationLocation location;

        public BattleButtonWidgetPresenter(BattleButtonWidget view, FeatureChecker featureChecker, LoaderView loader,
            BattleNavigator navigator, RefreshBattle refreshBattle, RefreshBattle refreshBattleWithCache,
            Metrics metrics, Disposer subscriptions)
        {
            this.view = view;
            this.featureChecker = featureChecker;
            this.loader = loader;
            this.navigator = navigator;
            this.refreshBattle = refreshBattle;
            this.refreshBattleWithCache = refreshBattleWithCache;
            this.metrics = metrics;
            this.subscriptions = subscriptions;
            view.OnClick += OpenBattle;
        }

        public void Present(Metrics.GamesNavigationLocation location)
        {
            this.location = location;
            if (!featureChecker.IsBattleModeEnabled())
            {
                view.Hide();
                return;
            }

            subscriptions.Add(refreshBattleWithCache.Execute().Subscribe(ShowBattle, _ => view.ShowWhenNoData()));
        }

        private void ShowBattle(Maybe<BattleGame> battle)
        {
            if (battle.HasValue && battle.Value.IsActive())
            {
                view.Show(battle.Value.State);
            }
            else
            {
                view.ShowWhenNoGame();
            }
        }

        private void OpenBattle(bool duringTutorial)
        {
            metrics.ClickBattleGameButton(location, duringTutorial);
            subscriptions.Add(refreshBattle.Execute()
                .ShowLoading(loader, battle => battle.HasValue && battle.Value.IsActive()
                    ? navigator.NavigateToResumedGame(battle.Value)
                    : navigator.NavigateToLobby())
                .Subscribe());
        }
    }
}
