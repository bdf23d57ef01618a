/*
 * Stands in for the socket messages service. The connection is always reported up. Each request is
 * noted in Types by the type the message reports and answered by the Answer delegate. Pushed
 * events go through one subject per event type.
 */
using System;
using System.Collections.Generic;
using Almenix.Core.Infrastructure.Connection;
using Almenix.Core.Infrastructure.WebSocket;
using UniRx;

namespace Tests.Social
{
    /// <summary>
    /// The social server as the clan services see it: each request sent is noted by its type and
    /// answered with Answer; Emit pushes a server event.
    /// </summary>
    internal class AlmenixServerMessages : MessagesService
    {
        public readonly List<string> Types = new List<string>();
        public Func<MessageDto, object> Answer = message => null;
        private readonly Dictionary<string, Subject<object>> events = new Dictionary<string, Subject<object>>();

        public UniRx.IObservable<bool> GetConnectionObservable()
        {
            return Observable.Return(true);
        }

        public UniRx.IObservable<T> Send<T>(MessageDto message)
        {
            // Defer notes and answers only on subscription, once per subscribe, so a request
            // nobody subscribes to is never noted.
            return Observable.Defer(() =>
            {
                Types.Add(message.GetType());
                return Observable.Return((T) Answer(message));
            });
        }

        public UniRx.IObservable<T> ObserveEvents<T>(string type)
        {
            return Events(type).Select(e => (T) e);
        }

        public bool IsConnected()
        {
            return true;
        }

        public void Emit(string type, object body)
        {
            Events(type).OnNext(body);
        }

        private Subject<object> Events(string type)
        {
            Subject<object> subject;
            if (!events.TryGetValue(type, out subject))
            {
                // Made on first use by either side. Plain subjects do not replay, so an event
                // emitted before its type is observed is lost.
                events[type] = subject = new Subject<object>();
            }
            return subject;
        }
    }
}
