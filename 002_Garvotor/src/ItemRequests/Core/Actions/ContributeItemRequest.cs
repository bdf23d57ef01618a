using ItemRequests.Core.Domain;
using ItemRequests.Core.Infrastructure.Message;
using UniRx;

namespace ItemRequests.Core.Actions
{
    /// <summary>
    /// The logged user gives to a request: the request must allow it (not their own, not given to
    /// before), then the contribution is sent to the social server.
    /// </summary>
    public class ContributeItemRequest
    {
        private readonly MessagesService messagesService;
        private readonly ItemRequestRepository repository;

        public ContributeItemRequest(MessagesService messagesService, ItemRequestRepository repository)
        {
            this.messagesService = messagesService;
            this.repository = repository;
        }

        public IObservable<Response> Execute(string itemRequestId)
        {
            return repository.Find(itemRequestId)
                .Do(itemRequest => itemRequest.Contribute(UserConfigurations.LoggedUserId))
                .SelectMany(_ => messagesService.Send<Response>(new ItemRequestContribution(itemRequestId)));
        }
    }
}
