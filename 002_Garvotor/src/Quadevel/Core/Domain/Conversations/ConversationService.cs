/*
 * Conversation operations: single conversations are created for a Contact with no result, groups
 * built from member ids return a string observable, and request status can be queried by
 * conversation id or contact id.
 */
using Quadevel.Core.Domain.Contacts;
using UniRx;

namespace Quadevel.Core.Domain.Conversations
{
    public interface ConversationService
    {
        void CreateConversationSingle(Contact contact);

        IObservable<string> CreateConversationGroup(string[] members);

        IObservable<string> UpdateConversationGroup(string conversationId, string groupName, string photoUrl);

        void RequestConversation(string conversationRemoteId);

        void DeleteConversation(string conversationId);

        bool IsConversationRequested(string conversationId);

        bool IsConversationRequestedOf(string contactId);
    }
}
