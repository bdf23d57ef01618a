/*
 * Ticket shop view contract that sets the price text and amount and hides. It raises open, close
 * and buy events, and ViewOpened carries an Action.
 */
using System;

namespace Garvotor.Sylania.Shop.Presentation
{
    public interface TicketShopView
    {
        event Action<Action> ViewOpened;
        event Action ViewClosed;
        event Action BuyTicket;
        void SetPrice(string localizedPrice);
        void SetAmount(int amount);
        void Hide();
    }
}
