/*
 * The states returned by CrownLimitPolicy.GetStatus: allowed, limit reached or blocked.
 */
namespace Garvotor.Sylania.ClassicMode.Core.Domain
{
    public enum Status
    {
        Allowed,
        LimitReached,
        Blocked
    }
}
