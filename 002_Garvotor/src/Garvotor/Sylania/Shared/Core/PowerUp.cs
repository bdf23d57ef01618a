/*
 * Four power-ups with MetricsName tags; DoubleGuess is tagged "chance" rather than its member
 * name.
 */
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.Shared.Core
{
    public enum PowerUp
    {
        [MetricsName("bomb")] Bomb,
        [MetricsName("chance")] DoubleGuess,
        [MetricsName("skip")] Skip,
        [MetricsName("time")] ExtraTime
    }
}
