/*
 * Reasons a classic game ended: normal finish, expiry, rejection, resignation or final duel.
 */
namespace Garvotor.Sylania.ClassicMode.Core.Actions.Messages
{
    public enum EndReason
    {
        NORMAL,
        EXPIRED,
        REJECTED,
        RESIGNED,
        FINAL_DUEL
    }
}
