/*
 * Forwards badge-count updates from the event stream to listeners registered under string keys.
 * Start filters badge-update events and reads the total-counter extra as text. On the main thread
 * it parses that text to an int for each registered listener. Adding a duplicate key throws, as
 * Dictionary.Add does, and removing an unknown key does nothing.
 */
using System;
using System.Collections.Generic;
using Quadevel.Core.Domain.Events;
using UniRx;
using UniRx.Triggers;
using Quadevel.Core.Actions;
using System.Linq;

namespace Quadevel.Core.Processors
{
    public class BadgeNotifier : Startable
    {
        readonly IObservable<QuadeVelEvent> eventObservable;

        readonly Dictionary<string, Action<int>> conversationsBadgeListeners = new Dictionary<string, Action<int>>();
        public BadgeNotifier(IObservable<QuadeVelEvent> eventObservable)
        {
            this.eventObservable = eventObservable;
        }

        public Stopable Start()
        {
            // Subscription happens on the async scheduler, while filtering and the listener calls
            // run on Unity's main thread after ObserveOnMainThread.
            return new Stopable(eventObservable
                .SubscribeOn(Scheduler.DefaultSchedulers.AsyncConversions)
                .ObserveOnMainThread()
                .Where(e => e.IsBadgeUpdate())
                .Select(e => e.GetExtra("EXTRA_BADGE_TOTAL_COUNTER"))
                .Subscribe(NotifyConversationsBadgeListeners)
            );
        }

        public void AddConversationsBadgeListener(string key, Action<int> actionListener)
        {
            conversationsBadgeListeners.Add(key, actionListener);
        }

        public void RemoveConversationsBadgeListener(string key)
        {
            conversationsBadgeListeners.Remove(key);
        }

        void NotifyConversationsBadgeListeners(string unreadConversations)
        {
            // ToList takes a snapshot, so a listener can add or remove listeners during
            // notification without breaking the loop.
            conversationsBadgeListeners.Values.ToList().ForEach(delegate (Action<int> listener)
            {
                // The counter text is parsed once per listener, so "3" reaches each listener as 3.
                listener.Invoke(int.Parse(unreadConversations));
            });
        }
    }
}
