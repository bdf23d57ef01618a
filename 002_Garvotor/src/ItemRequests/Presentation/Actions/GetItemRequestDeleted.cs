/*
 * Turns each delete event into one ItemRequestDeleted per request id it carries, all sharing that
 * event's delete reason.
 */
using System;
using ItemRequests.Core.Domain;
using UniRx;

namespace ItemRequests.Presentation.Actions
{
    public class GetItemRequestDeleted
    {
        private readonly IObservable<ItemRequestEvent> itemRequestEventObservable;

        public GetItemRequestDeleted(IObservable<ItemRequestEvent> itemRequestEventObservable)
        {
            this.itemRequestEventObservable = itemRequestEventObservable;
        }

        public IObservable<ItemRequestDeleted> Execute()
        {
            return itemRequestEventObservable
               .Where(evt => evt.IsItemRequestDeleted())
               .SelectMany(evt => evt.GetItemRequestIds().ToObservable(),
                    (e, id) => new ItemRequestDeleted(id, e.GetDeleteReason()));
        }
    }
}
