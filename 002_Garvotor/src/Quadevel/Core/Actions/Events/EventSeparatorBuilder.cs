using Garvotor.I18n;
using Quadevel.Core.Domain.Contacts;
using Quadevel.Core.Domain.Events;
using Quadevel.Presentation.Chat.Factories;
using Quadevel.Presentation.Chat.Model;
using UniRx;

namespace Quadevel.Core.Actions.Events
{
    /// <summary>
    /// The chat row of a member event of the conversation (added, removed, left), named after the
    /// member as the contacts know them; other events give no row.
    /// </summary>
    public class EventSeparatorBuilder
    {
        private const string AddedKey = "TID_CHAT_USER_ADDED";
        private const string RemovedKey = "TID_CHAT_USER_REMOVED";
        private const string LeftKey = "TID_CHAT_USER_LEFT";

        private readonly IContactService contactService;
        private readonly I18nTexts i18nTexts;

        public EventSeparatorBuilder(IContactService contactService, I18nTexts i18nTexts)
        {
            this.contactService = contactService;
            this.i18nTexts = i18nTexts;
        }

        public IObservable<EventSeparator> Execute(Event chatEvent, string conversationId)
        {
            if (chatEvent.ConversationId != conversationId)
            {
                return Observable.Empty<EventSeparator>();
            }

            var added = chatEvent.GetData() as AddedConversationUserEventData;
            if (added != null)
            {
                return Build(AddedKey, added.TargetUser, added.GetDate(), true);
            }

            var removed = chatEvent.GetData() as RemovedUserEventData;
            if (removed != null)
            {
                var key = chatEvent.GetEventType() == EventType.UserLeftConversation ? LeftKey : RemovedKey;
                return Build(key, removed.TargetUser, removed.GetDate(), false);
            }

            return Observable.Empty<EventSeparator>();
        }

        private IObservable<EventSeparator> Build(string key, string contactId, long date, bool added)
        {
            return contactService.FindLocalOrRemote(contactId)
                .Select(contact => contact.DisplayName)
                .DefaultIfEmpty(contactId)
                .Select(name => added
                    ? EventSeparatorFactory.FromAddedConversationUser(Describe(key), contactId, name, date)
                    : EventSeparatorFactory.FromUserLeftUser(Describe(key), contactId, name, date));
        }

        private System.Func<string, string> Describe(string key)
        {
            return name => i18nTexts.GetText(key, name);
        }
    }
}
