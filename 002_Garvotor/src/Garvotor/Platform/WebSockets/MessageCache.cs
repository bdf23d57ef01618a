/*
 * Holds messages in a bounded first-in, first-out queue until SendAll replays them through a send
 * action, which can be replaced after construction.
 */
using System;
using System.Collections.Generic;
using Functional.Maybe;

namespace Garvotor.Platform.WebSockets
{
    public class MessageCache
    {
        public class MessageCacheIsFullException : Exception { }
        
        private Queue<string> cache = new Queue<string>();
        private Action<string> send;
        private int limit;

        public MessageCache(Action<string> send, int limit = 100)
        {
            this.send = send;
            this.limit = limit;
        }

        public void Add(string message)
        {
            AssertCacheLimitNotPassed();
            cache.Enqueue(message);
        }

        private void AssertCacheLimitNotPassed()
        {
            // With the default limit of 100, adding a 101st pending message throws
            // MessageCacheIsFullException.
            if (cache.Count >= limit) throw new MessageCacheIsFullException();
        }

        public void Clear()
        {
            cache.Clear();
        }

        public void SendAll()
        {
            // Only the messages present at the start are replayed, so a send action that re-adds
            // messages cannot loop forever. For example, if 3 are queued and each one is re-added,
            // 3 are still queued afterwards.
            var pending = cache.Count;
            while(pending-- > 0 && cache.Count > 0)
                send(cache.Dequeue());
        }
        
        public void SetSendAction(Action<string> send)
        {
            this.send = send;            
        }
    }
}
