/*
 * The four battle power-ups. BattlePowerUpsGateway reports the used ones as a list of these
 * values.
 */
namespace Garvotor.Sylania.BattleMode.Core.Domain
{
    public enum BattlePowerUp
    {
        Bomb,
        DoubleGuess,
        Skip,
        ExtraTime
    }
}
