/*
 * Navigation contract for events: exit, open the shop, start TicTac5 with a target score, or open
 * the ticket shop with a success callback.
 */
using System;

namespace Garvotor.Sylania.Events.Shared
{
    public interface EventsNavigatorGateway
    {
        void Exit();
        void OpenShop();
        void NavigateToTicTac5(int targetScore);
        void OpenTicketShop(Action onPurchaseSucceed);
    }
}
