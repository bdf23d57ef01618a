/*
 * A team's battle outcome, with NO_RESULT for a battle that has no decided result.
 */
namespace Garvotor.Sylania.BattleMode.Core.Domain
{
    public enum TeamStatus
    {
        WIN,
        TIE,
        LOSE,
        NO_RESULT
    }
}
