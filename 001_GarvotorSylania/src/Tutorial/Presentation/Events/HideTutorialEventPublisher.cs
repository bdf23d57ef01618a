/*
 * Answers every tutorial event with a single false and never raises PublishEvent, so subscribed
 * handlers are not called.
 */
using System;
using Garvotor.Sylania.Shared.Presentation.Events;
using UniRx;

namespace Garvotor.Sylania.Tutorial.Presentation.Events
{
    public class HideTutorialEventPublisher : TutorialEventPublisher, EventPublisher<TutorialEvent, bool>
    {
        public event Func<TutorialEvent, IObservable<bool>> PublishEvent;

        public IObservable<bool> DoPublish(TutorialEvent anEvent)
        {
            return Observable.Return(false);
        }
    }
}
