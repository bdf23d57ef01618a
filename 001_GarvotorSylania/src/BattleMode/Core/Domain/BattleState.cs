/*
 * Lifecycle states of a battle. BattleButtonWidget.Show takes one of these values.
 */
namespace Garvotor.Sylania.BattleMode.Core.Domain
{
    public enum BattleState
    {
        WAITING_OPPONENTS,
        ACTIVE,
        FINISHED,
        EXPIRED
    }
}
