/*
 * Question kinds, each tagged with the name reported to metrics.
 */
namespace Garvotor.Sylania.Shared.Core.Domain
{
    public enum QuestionType
    {
        [MetricsName("text")]Normal,
        [MetricsName("image")]Image
    }
}
