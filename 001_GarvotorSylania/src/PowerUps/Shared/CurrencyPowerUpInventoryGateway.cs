/*
 * Looks up the CurrencyPowerUp that matches a given power-up.
 */
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Shared.Core;

namespace Garvotor.Sylania.PowerUps.Shared
{
    public interface CurrencyPowerUpInventoryGateway
    {
        CurrencyPowerUp Get(Garvotor.Sylania.Shared.Core.PowerUp powerUp);
    }
}
