/*
 * Scoring modes for battle; STREAK is the only one defined.
 */
namespace Garvotor.Sylania.BattleMode.Core.Domain
{
    public enum BattleScoreMode
    {
        STREAK
    }
}
