/*
 * Currencies for battle mode; Crowns is the only value defined.
 */
namespace Garvotor.Sylania.BattleMode.Core.Domain
{
    public enum BattleCurrency
    {
        Crowns
    }
}
