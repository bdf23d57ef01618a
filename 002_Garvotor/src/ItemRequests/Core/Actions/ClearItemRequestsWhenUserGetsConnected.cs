/*
 * Each time the connection reports true, deletes every request that FindAll yields, with reason
 * ConnectionBack.
 */
using System.Linq;
using ItemRequests.Core.Domain;
using UniRx;

namespace ItemRequests.Core.Actions
{
    /// <summary>
    /// When the connection comes back, the requests held drop out: the server sends them anew.
    /// </summary>
    public class ClearItemRequestsWhenUserGetsConnected : Startable
    {
        private readonly MessagesService messagesService;
        private readonly ItemRequestRepository repository;
        private readonly DeleteItemRequest deleteItemRequest;

        public ClearItemRequestsWhenUserGetsConnected(MessagesService messagesService, ItemRequestRepository repository,
            DeleteItemRequest deleteItemRequest)
        {
            this.messagesService = messagesService;
            this.repository = repository;
            this.deleteItemRequest = deleteItemRequest;
        }

        public void Start()
        {
            // Every list FindAll emits goes to DeleteItemRequest. DeleteItemRequest does nothing
            // for an empty list, so reconnecting with no stored requests sends no events.
            messagesService.GetConnectionObservable().Where(connected => connected)
                .SelectMany(_ => repository.FindAll())
                .Subscribe(all => deleteItemRequest.Execute(all.Select(i => i.Id), DeleteReason.ConnectionBack));
        }
    }
}
