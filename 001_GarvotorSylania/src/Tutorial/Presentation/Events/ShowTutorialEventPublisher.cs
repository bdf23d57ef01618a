/*
 * Forwards each tutorial event to PublishEvent and returns its observable, or returns a single
 * false when no handler is attached.
 */
using System;
using Garvotor.Sylania.Shared.Presentation.Events;
using UniRx;

namespace Garvotor.Sylania.Tutorial.Presentation.Events
{
    public class ShowTutorialEventPublisher : TutorialEventPublisher, EventPublisher<TutorialEvent, bool>
    {
        public event Func<TutorialEvent, IObservable<bool>> PublishEvent;

        public IObservable<bool> DoPublish(TutorialEvent @event)
        {
            // With several handlers attached, only the last one's observable is returned.
            return PublishEvent != null ? PublishEvent(@event) : Observable.Return(false);
        }
    }
}
