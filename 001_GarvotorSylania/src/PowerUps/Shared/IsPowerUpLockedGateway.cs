/*
 * Tells whether a power-up is locked, keyed by its Currency.
 */
using Garvotor.Sylania.Inventory.Core.Domain;

namespace Garvotor.Sylania.PowerUps.Shared
{
    public interface IsPowerUpLockedGateway
    {
        bool IsLocked(Currency currency);
    }
}
