using System;
using Quadevel.Core.Actions.Conversations;
using Quadevel.Core.Domain.Contacts;
using Quadevel.Presentation.Navigators;
using UniRx;

namespace Quadevel.Presentation.Actions.Conversations
{
    /// <summary>
    /// Opens the single conversation with a user, creating it on the server when there is none.
    /// </summary>
    public class OpenChatSingle
    {
        private readonly CreateConversation createConversation;
        private readonly INavigator navigator;
        private readonly IContactService contactService;
        private readonly IScheduler mainThread;

        public OpenChatSingle(CreateConversation createConversation, INavigator navigator, IContactService contactService, IScheduler mainThread)
        {
            this.createConversation = createConversation;
            this.navigator = navigator;
            this.contactService = contactService;
            this.mainThread = mainThread;
        }

        public IObservable<Unit> Execute(string userId, string referral)
        {
            return contactService.FindLocalOrRemote(userId)
                .First()
                .SelectMany(createConversation.Execute)
                .ObserveOn(mainThread)
                .Do(conversation => navigator.NavigateToChat(conversation.RemoteId, referral, true))
                .AsUnitObservable();
        }
    }
}
