/*
 * Specializes EventPublisher for tutorial events with bool results.
 */
using System;
using Garvotor.Sylania.Shared.Presentation.Events;
using UniRx;

namespace Garvotor.Sylania.Tutorial.Presentation.Events
{
    public interface TutorialEventPublisher : EventPublisher<TutorialEvent, bool>
    {
        /// <summary>
        /// Because this event is a Func, invoking it with several handlers returns only the last
        /// handler's observable.
        /// </summary>
        event Func<TutorialEvent, IObservable<bool>> PublishEvent;
    }
}
