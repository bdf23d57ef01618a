/*
 * Holds the dependencies that every unlink presenter shares and builds one presenter per widget
 * view. The unlink action, player details, loader and modal widget are the same instances for
 * every presenter. Each Create call wraps them in a new UnLinkedAccountModal, so presenters do not
 * share that wrapper.
 */
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.Authentication.Core.Actions;
using Garvotor.Sylania.Authentication.UnityDelivery.Modals;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using Garvotor.Translation;

namespace Garvotor.Sylania.Authentication.Presentation
{
    public class UnlinkAccountPresenterFactory
    {
        private readonly ModalWidget modal;
        private readonly UnlinkSocialAccount unlinkSocialAccount;
        private readonly PlayerDetails playerDetails;
        private readonly Translator translator;
        private readonly LoaderView loader;

        protected UnlinkAccountPresenterFactory() { }

        public UnlinkAccountPresenterFactory(ModalWidget modal, UnlinkSocialAccount unlinkSocialAccount,
            PlayerDetails playerDetails, Translator translator, LoaderView loader)
        {
            this.modal = modal;
            this.unlinkSocialAccount = unlinkSocialAccount;
            this.playerDetails = playerDetails;
            this.translator = translator;
            this.loader = loader;
        }

        public virtual UnlinkAccountPresenter Create(UnlinkAccountWidgetView view)
        {
            // The returned presenter is already subscribed to the view's unlink event, because its
            // constructor wires it.
            return new UnlinkAccountPresenter(view, unlinkSocialAccount, playerDetails, new UnLinkedAccountModal(translator, modal), loader);
        }
    }
}
