/*
 * A player's rating of a question. Each value carries a MetricsName: continue, like or dislike.
 */
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.ClassicMode.Core
{
    public enum QuestionRate
    {
        [MetricsName("continue")]
        Neutral,
        [MetricsName("like")]
        Positive,
        [MetricsName("dislike")]
        Negative
    }
}
