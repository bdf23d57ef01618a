/*
 * Builds a LinkAccountPresenter for a given link widget view. It supplies the shared actions,
 * player details and loader it holds, plus a new LinkedAccountModal built on the shared modal
 * widget and translator. Callers can make one presenter per link widget without gathering these
 * dependencies themselves.
 */
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.Authentication.Core.Actions;
using Garvotor.Sylania.Authentication.UnityDelivery.Modals;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using Garvotor.Translation;

namespace Garvotor.Sylania.Authentication.Presentation
{
    public class LinkAccountPresenterFactory
    {
        private readonly ModalWidget modal;
        private readonly CheckSocialAccount checkSocialAccount;
        private readonly LinkSocialAccount linkSocialAccount;
        private readonly PlayerDetails playerDetails;
        private readonly LoaderView loader;
        private readonly LoginWithFacebook loginWithFacebook;
        private readonly Translator translator;

        protected LinkAccountPresenterFactory()
        {
        }
        
        public LinkAccountPresenterFactory(ModalWidget modal, CheckSocialAccount checkSocialAccount, LinkSocialAccount linkSocialAccount, 
            PlayerDetails playerDetails, LoginWithFacebook loginWithFacebook, Translator translator, LoaderView loader)
        {
            this.modal = modal;
            this.checkSocialAccount = checkSocialAccount;
            this.linkSocialAccount = linkSocialAccount;
            this.playerDetails = playerDetails;
            this.loginWithFacebook = loginWithFacebook;
            this.translator = translator;
            this.loader = loader;
        }

        /// <summary>
        /// Each call makes a new presenter and a new LinkedAccountModal, whose constructor
        /// translates its fixed labels at that moment; the actions, player details, loader and
        /// modal widget are shared by every presenter it creates.
        /// </summary>
        public virtual LinkAccountPresenter Create(LinkAccountWidgetView view)
        {
            return new LinkAccountPresenter(view, checkSocialAccount, linkSocialAccount, playerDetails, 
                loginWithFacebook, new LinkedAccountModal(translator, modal), loader);
        }
    }
}
