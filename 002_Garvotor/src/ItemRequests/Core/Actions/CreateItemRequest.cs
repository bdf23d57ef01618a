using Garvotor.I18n;
using Garvotor.Presentation.Views.Toasts;
using ItemRequests.Core.Domain;
using ItemRequests.Core.Infrastructure.Message;
using ItemRequests.Presentation.Configurations;
using UniRx;

namespace ItemRequests.Core.Actions
{
    /// <summary>
    /// Asks the social server to open an item request to the given members; a failure is told in a
    /// toast and passed on.
    /// </summary>
    public class CreateItemRequest
    {
        private readonly MessagesService messagesService;
        private readonly IToast toast;
        private readonly I18nTexts i18nTexts;

        public CreateItemRequest(MessagesService messagesService, IToast toast, I18nTexts i18nTexts)
        {
            this.messagesService = messagesService;
            this.toast = toast;
            this.i18nTexts = i18nTexts;
        }

        public IObservable<Response> Execute(string itemId, string[] members, string tag)
        {
            return messagesService.Send<Response>(ItemRequestCreate.From(itemId, members, tag))
                .DoOnError(_ => toast.Show(i18nTexts.GetText(LocalizationKeys.Error)));
        }
    }
}
