/*
 * Shows translated error alerts through a ModalWidget. The title, messages and button text are
 * translated once, in the constructor. The two Show methods send the OK press to OnOk, which hides
 * all presenters and then navigates home when the player has an id, or to landing otherwise. The
 * observable variant instead emits a Unit on OK and leaves what happens next to its subscriber.
 */
using System;
using UniRx;
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.Authentication.Presentation;
using Garvotor.Translation;
using Functional.Maybe;
using Functional.Maybe.Option;

namespace Garvotor.Sylania.Shared.UnityDelivery.Modals
{
    public class ApiErrorAlert
    {
        private readonly ModalWidget popUp;
        private readonly string title;
        private readonly string unexpectedErrorText;
        private readonly string networkErrorText;
        private readonly string okButtonText;
        private readonly Action hideAllPresenters;
        private readonly AuthenticationNavigator authenticationNavigator;
        private readonly PlayerDetails playerDetails;

        /// <summary>
        /// Leaves every field null.
        /// </summary>
        protected ApiErrorAlert()
        {
        }

        public ApiErrorAlert(ModalWidget popUp, Action hideAllPresenters, Translator translator, AuthenticationNavigator authenticationNavigator, PlayerDetails playerDetails)
        {
            this.popUp = popUp;
            // Adding to the still-null delegate field simply stores the given delegate.
            this.hideAllPresenters += hideAllPresenters;
            this.authenticationNavigator = authenticationNavigator;
            this.playerDetails = playerDetails;
            title = translator.Translate("TID_error");
            okButtonText = translator.Translate("TID_ok");
            unexpectedErrorText = translator.Translate("TID_unknown_error");
            networkErrorText = translator.Translate("TID_network_not_available");
        }

        public virtual void ShowUnexpectedError()
        {
            popUp.ShowAlert(title, unexpectedErrorText, okButtonText, OnOk);
        }

        public virtual void ShowNetworkError()
        {           
            popUp.ShowAlert(title, networkErrorText, okButtonText,OnOk);
        }

        public virtual IObservable<Unit> ShowNetworkErrorObservable()
        {
            Subject<Unit> subject = new Subject<Unit>();
            // The Subject is hot: only subscribers attached by the time OK is pressed receive the
            // Unit.
            popUp.ShowAlert(title, networkErrorText, okButtonText, () => subject.OnNext(Unit.Default));
            return subject;
        }

        private void OnOk()
        {
            hideAllPresenters();
            // On the Maybe id, Do runs when a value is present and DoWhenAbsent runs otherwise, so
            // exactly one navigation happens.
            playerDetails.GetId()
                .Do(_ => authenticationNavigator.GoToHome())
                .DoWhenAbsent(() => authenticationNavigator.GoToLanding());
        }
    }
}
