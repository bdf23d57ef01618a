using System;
using Quadevel.Core.Configurations;
using Quadevel.Presentation.Conversations.Model;
using UniRx;

namespace Quadevel.Presentation.Actions.Profiles
{
    /// <summary>
    /// Asks the game to show the profile of the other user of a single conversation.
    /// </summary>
    public class OpenUserProfile
    {
        private readonly IObserver<UserProfileView> openUserProfileObserver;

        public OpenUserProfile(IObserver<UserProfileView> openUserProfileObserver)
        {
            this.openUserProfileObserver = openUserProfileObserver;
        }

        public void Execute(ConversationViewModel conversation)
        {
            var interlocutor = conversation.GetInterlocutor(Configuration.GetLoggedUser());
            if (interlocutor.HasValue)
            {
                var contact = interlocutor.Value.GetContact();
                openUserProfileObserver.OnNext(new UserProfileView(contact.ContactId, contact.GetUserName()));
            }
        }
    }
}
