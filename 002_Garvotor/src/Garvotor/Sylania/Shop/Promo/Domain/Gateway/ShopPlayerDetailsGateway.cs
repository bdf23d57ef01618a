/*
 * Returns the player's join date.
 */
using System;

namespace Garvotor.Sylania.Shop.Promo.Domain.Gateway
{
    public interface ShopPlayerDetailsGateway
    {
        DateTime GetPlayerJoinDate();    
    }
}
