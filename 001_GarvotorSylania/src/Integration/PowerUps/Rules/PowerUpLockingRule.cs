/*
 * A single yes-or-no check telling callers whether something is locked.
 */
namespace Garvotor.Sylania.Integration.PowerUps.Rules
{
    public interface PowerUpLockingRule
    {
        bool IsLocked();
    }
}
