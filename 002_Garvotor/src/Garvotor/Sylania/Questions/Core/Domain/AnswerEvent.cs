namespace Garvotor.Sylania.Questions.Core.Domain
{
    /// <summary>
    /// Something that happened while a question was being answered; AnswerEventPublisher sends
    /// these to whoever listens for one kind.
    /// </summary>
    public abstract class AnswerEvent
    {
    }
}
