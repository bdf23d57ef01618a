/*
 * Marker event with no data; QuestionAnswerService clears its stored answers when it receives one.
 */
namespace Garvotor.Sylania.Questions.Core.Domain
{

    public class StartAnsweringEvent : AnswerEvent
    {
    }
}
