/*
 * All answer events flow through a single subject. GetEvents filters by exact runtime type, so
 * subscribers to T do not receive subclasses of T.
 */
using UniRx;

namespace Garvotor.Sylania.Questions.Core.Domain.Services
{
    public class AnswerEventPublisher
    {
        private readonly ISubject<AnswerEvent> events = new Subject<AnswerEvent>();


        public void Publish(AnswerEvent e)
        {
            events.OnNext(e);
        }

        public IObservable<T> GetEvents<T>() where T : AnswerEvent
        {
            return events
                   .Where(answerEvent => answerEvent.GetType() == typeof(T))
                   .Cast<AnswerEvent, T>();
        }
    }
}
