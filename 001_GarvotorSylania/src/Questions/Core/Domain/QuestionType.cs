/*
 * Lists question kinds, each tagged with a MetricsName string differing from its member name.
 */
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.Questions.Core.Domain
{

    public enum QuestionType
    {

        [MetricsName("text")]
        Normal,


        [MetricsName("image")]
        Image

    }

}
