using System;
using Garvotor.I18n;
using Quadevel.Core.Actions.Conversations;
using Quadevel.Core.Domain.Conversations;
using Quadevel.Presentation.Actions.Conversations.GenericDialog;
using UniRx;

namespace Quadevel.Presentation.Actions.Conversations
{
    /// <summary>
    /// Asks the user to confirm, and deletes the conversation only when confirmed.
    /// </summary>
    public class TryToDeleteConversation
    {
        private readonly I18nTexts i18nTexts;
        private readonly DeleteConversation deleteConversation;
        private readonly GenericPopupProvider genericPopupProvider;

        public TryToDeleteConversation(I18nTexts i18nTexts, DeleteConversation deleteConversation, GenericPopupProvider genericPopupProvider)
        {
            this.i18nTexts = i18nTexts;
            this.deleteConversation = deleteConversation;
            this.genericPopupProvider = genericPopupProvider;
        }

        public IObservable<ConversationEvent> Execute(string conversationId)
        {
            return genericPopupProvider.Provide()
                .ShowWithoutTitle(i18nTexts.GetText("TID_DELETE_CONVERSATION"), true)
                .Where(result => !result.IsCancel())
                .SelectMany(_ => deleteConversation.Execute(conversationId));
        }
    }
}
