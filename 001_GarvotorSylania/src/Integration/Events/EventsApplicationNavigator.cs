using System;
using Garvotor.Sylania.Bingo.Infrastructure;
using Garvotor.Sylania.Events.Shared;
using Garvotor.Sylania.Home.Presentation;
using Garvotor.Sylania.Integration.Bingo;
using Garvotor.Sylania.Shared.Infrastructure.Provider;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shop.Infrastructure.Provider;
using Garvotor.Sylania.Shop.UnityDelivery;
using UniRx;

namespace Garvotor.Sylania.Integration.Events
{
    /// <summary>
    /// Where the events screens lead out of their module: home, the shop, the ticket shop (which
    /// calls back once tickets are bought) and a new bingo (tictac5) game aiming at the challenge's target.
    /// </summary>
    public class EventsApplicationNavigator : EventsNavigatorGateway
    {
        private readonly Navigator navigator;

        public EventsApplicationNavigator(Navigator navigator)
        {
            this.navigator = navigator;
        }

        public void Exit()
        {
            navigator.Navigate<HomePresenter>(presenter => presenter.Present()).Subscribe();
        }

        public void OpenShop()
        {
            ShopConfigurationProvider.ProvideShopNavigator().OnEnter();
        }

        public void NavigateToTicTac5(int targetScore)
        {
            DependencyProvider.Get<BingoConfigurationAdapter>().PlayChallenge(targetScore);
            BingoServiceProvider.ProvideBingoNavigator().NavigateToNewGame().Subscribe();
        }

        public void OpenTicketShop(Action onPurchaseSucceed)
        {
            navigator.NavigatePopUp<UnityTicketShopView>(new TicketShopPopupBundle(onPurchaseSucceed)).Subscribe();
        }
    }
}
