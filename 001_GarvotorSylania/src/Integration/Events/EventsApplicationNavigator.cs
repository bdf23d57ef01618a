using System;
using Garvotor.Sylania.Events.Shared;
using Garvotor.Sylania.Home.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shop.Presentation;
using Garvotor.Sylania.Shop.UnityDelivery;
using UniRx;

namespace Garvotor.Sylania.Integration.Events
{
    /// <summary>
    /// Where the events' screens lead: home, the shop, the ticket shop and the bingo card of a
    /// challenge.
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
            new ShopNavigator(navigator).OnShopPopupRequested(ShopLocation.ShopScreen).Subscribe();
        }

        public void NavigateToTicTac5(int targetScore)
        {
            global::Garvotor.Sylania.Bingo.Infrastructure.BingoServiceProvider.ProvideBingoNavigator().NavigateToNewGame().Subscribe();
        }

        public void OpenTicketShop(Action onPurchaseSucceed)
        {
            navigator.NavigatePopUp<UnityTicketShopView>(new TicketShopPopupBundle(onPurchaseSucceed)).Subscribe();
        }
    }
}
