/*
 * Declares the crown-limit policy and its three statuses. Each callback-taking method returns the
 * policy, so checks can be chained, and Update feeds it whether the limit was reached.
 */
namespace Garvotor.Sylania.PowerUps.Core.Domain
{
    public interface CrownLimitPolicy
    {
        CrownLimitPolicy IfCanWinCrowns(System.Action doSomething);

        CrownLimitPolicy IfLimitHasBeenReached(System.Action doSomething);

        CrownLimitPolicy IfLimitIsActive(System.Action doSomething);

        Status GetStatus();

        void Update(bool limitReached);

    }

    public enum Status
    {
        Allowed,
        LimitReached,
        Blocked
    }
}
