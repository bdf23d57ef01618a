/*
 * Clears read marks left over from a reconnect. Each time the connection reports true, it waits
 * for the next item-request update, then deletes every stored read id that the update does not
 * carry. It also announces the dropped ids on the read-event stream.
 */
using System.Linq;
using ItemRequests.Core.Domain;
using UniRx;

namespace ItemRequests.Core.Actions
{
    /// <summary>
    /// When the connection comes back, read marks of requests the server no longer sends drop out.
    /// </summary>
    public class ClearItemRequestReadsWhenUserGetsConnected : Startable
    {
        private readonly MessagesService messagesService;
        private readonly ItemRequestReadRepository readRepository;
        private readonly IObserver<ItemRequestReadEvent> readObserver;
        private readonly IObservable<ItemRequestEvent> itemRequestChanges;
        private readonly IScheduler scheduler;

        public ClearItemRequestReadsWhenUserGetsConnected(MessagesService messagesService,
            ItemRequestReadRepository readRepository, IObserver<ItemRequestReadEvent> readObserver,
            IObservable<ItemRequestEvent> itemRequestChanges, IScheduler scheduler)
        {
            this.messagesService = messagesService;
            this.readRepository = readRepository;
            this.readObserver = readObserver;
            this.itemRequestChanges = itemRequestChanges;
            this.scheduler = scheduler;
        }

        public void Start()
        {
            // Each true value opens its own wait, and Take(1) ends that wait at the first update.
            // Connection-false values start nothing.
            messagesService.GetConnectionObservable().Where(connected => connected)
                .SelectMany(_ => itemRequestChanges.Where(e => e.IsItemRequestUpdated()).Take(1))
                .ObserveOn(scheduler)
                .Subscribe(update => readRepository.GetAll().Subscribe(readIds =>
                {
                    // Example: stored reads {a, b, c} and update ids {b, c, d} give gone = {a}.
                    // When gone is empty, Delete and OnNext still run, with an empty list.
                    var gone = readIds.Except(update.GetItemRequestIds()).ToList();
                    readRepository.Delete(gone);
                    readObserver.OnNext(ItemRequestReadEvent.BuildFromItemRequestDeleted(gone));
                }));
        }
    }
}
