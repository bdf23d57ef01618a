/*
 * Two question types, tagged with the MetricsName strings "text" and "image".
 */
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.Questions.Core.Domain
{
    public enum QuestionType
    {
        [MetricsName("text")] Normal,
        [MetricsName("image")] Image
    }
}
