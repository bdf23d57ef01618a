/*
 * Turns a dock selection into navigation. Home, Games, Teams and Ranking each open their presenter
 * through the base navigator, call Present on it, and subscribe to the result straight away. Shop
 * goes through the shop navigator's OnEnter instead. Any other location is ignored. The protected
 * constructor leaves both navigators null, so an instance built with it fails in OnSelect unless a
 * subclass overrides that method.
 */
using Garvotor.Sylania.GamesScreen.Presentation;
using Garvotor.Sylania.Home.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using UniRx;
using UnityEngine;
using Garvotor.Sylania.Shop.Presentation;
using Garvotor.Sylania.Social.Presentation;

namespace Garvotor.Sylania.Dock.Presentation
{
    public class DockWidgetNavigator
    {
        private readonly Navigator navigator;
        private readonly ShopNavigator shopScreenNavigator;

        protected DockWidgetNavigator()
        {
        }

        public DockWidgetNavigator(Navigator baseNavigator, ShopNavigator shopScreenNavigator)
        {
            navigator = baseNavigator;
            this.shopScreenNavigator = shopScreenNavigator;
        }

        public virtual void OnSelect(DockLocation location)
        {
            if (location == DockLocation.Home)
            {
                navigator.Navigate<HomePresenter>(presenter =>
                {
                    presenter.Present();
                }).Subscribe();
            }
            else if (location == DockLocation.Games)
            {
                navigator.Navigate<GamesPresenter>(presenter =>
                {
                    presenter.Present();
                }).Subscribe();
            }
            else if (location == DockLocation.Shop)
            {
                shopScreenNavigator.OnEnter();
            }
            else if (location == DockLocation.Teams)
            {
                navigator.Navigate<TeamsPresenter>( presenter => {
                    presenter.Present();
                })
                    .Subscribe();
            }
            else if (location == DockLocation.Ranking)
            {
                navigator.Navigate<RankingPresenter>( presenter => {
                        presenter.Present();
                    }).Subscribe();
            }
        }
    }
}
