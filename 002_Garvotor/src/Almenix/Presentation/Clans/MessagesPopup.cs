/*
 * A popup configured from a Bundle that reports the user's choice as a single PopupEvent. OnCreate
 * reads the title, message, button text and mode. It hides the title bar when there is no title
 * and shows the cancel button only in OkCancel mode. It then subscribes the three buttons and
 * returns the event stream. Accept, cancel, close or Escape each emit one event, complete and
 * dispose the stream, and destroy the popup.
 */
using Almenix.Presentation.Navigations;
using Functional.Maybe;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Almenix.Presentation.Clans {
    public class MessagesPopup : MonoBehaviour {
        public Button ConfirmButton;
        public Button CancelButton;
        public Button CloseButton;
        public GameObject TitleBar;

        private const string TitleParam = "title";
        private const string MessageParam = "message";
        private const string AcceptButtonTextParam = "acceptButtonText";

        public Text TitleText;
        public Text DescriptionText;
        public Text AcceptButtonText;

        private Subject<PopupEvent> subject;

        CompositeDisposable disposables = new CompositeDisposable ();

        /// <summary>
        /// Carries no title, so OnCreate hides the title bar for popups built from this overload.
        /// </summary>
        public static Bundle GetBundle (string message, PopupMode popupMode = PopupMode.Ok) {
            var bundle = new Bundle ();

            bundle.Set (message, MessageParam);
            bundle.Set (popupMode, PopupModeParam);

            return bundle;
        }

        /// <summary>
        /// The inner call stores Ok, and the next line overwrites it. For example, GetBundle("T",
        /// "M", PopupMode.OkCancel) ends with mode OkCancel.
        /// </summary>
        public static Bundle GetBundle (string title, string message, PopupMode popupMode = PopupMode.Ok, string acceptButtonTextParam = null) {
            var bundle = GetBundle (message, PopupMode.Ok);

            bundle.Set (title, TitleParam);
            bundle.Set (popupMode, PopupModeParam);
            bundle.Set (acceptButtonTextParam, AcceptButtonTextParam);

            return bundle;
        }

        /// <summary>
        /// Escape is handled like the close button.
        /// </summary>
        private void Update () {
            if (Input.GetKeyDown (KeyCode.Escape)) {
                this.OnCloseButtonPressed ();
            }

        }
        private PopupMode popupMode;
        internal const string PopupModeParam = "mode";

        public IObservable<PopupEvent> OnCreate (Bundle bundle) {
            subject = new Subject<PopupEvent> ();

            // Missing keys fall back to their default value instead of throwing.
            TitleText.text = bundle.Get<string> (TitleParam).OrElseDefault ();
            DescriptionText.text = bundle.Get<string> (MessageParam).OrElseDefault ();

            bundle.Get<string> (TitleParam).DoWhenAbsent (() => {
                TitleBar.SetActive (false);
            });
            
            AcceptButtonText.text = bundle.Get<string> (AcceptButtonTextParam).OrElseDefault ();

            // A missing mode becomes the enum's default. Only OkCancel shows the cancel button,
            // and every other mode hides it.
            popupMode = bundle.Get<PopupMode> (PopupModeParam).OrElseDefault ();

            switch (popupMode) {
                case (PopupMode.OkCancel):
                    ShowCancelButton ();
                    break;
                default:
                    DisableCancelButton ();
                    break;
            }

            // Click subscriptions are kept so OnDestroy can release them.
            disposables.Add (ConfirmButton.OnClickAsObservable ().Subscribe (_ => { OnAcceptButtonPressed (); }));
            disposables.Add (CancelButton.OnClickAsObservable ().Subscribe (_ => { OnCancelButtonPressed (); }));
            disposables.Add (CloseButton.OnClickAsObservable ().Subscribe (_ => { OnCloseButtonPressed (); }));

            // Subscribers receive exactly one PopupEvent followed by completion.
            return subject;
        }

        private void DisableCancelButton () {
            this.CancelButton.gameObject.SetActive (false);
        }

        /// <summary>
        /// SetPopupEvent only schedules the Destroy, which Unity applies at the end of the frame.
        /// Deactivating hides the popup right away.
        /// </summary>
        private void OnAcceptButtonPressed () {
            SetPopupEvent (PopupEvent.Confirmed);
            gameObject.SetActive (false);
        }

        private void OnCancelButtonPressed () {
            SetPopupEvent (PopupEvent.Cancelled);
            gameObject.SetActive (false);
        }

        private void OnCloseButtonPressed () {
            SetPopupEvent (PopupEvent.Closed);
            Destroy (this.gameObject);
        }

        public static Vector3 GetInitialPosition () {
            return new Vector3 (0, 0);
        }

        /// <summary>
        /// Destroy is deferred, so subscribers still run this frame while the popup exists.
        /// Completing and disposing the subject ends the stream after its single event.
        /// </summary>
        private void SetPopupEvent (PopupEvent popupEvent) {
            Destroy (this.gameObject);
            subject.OnNext (popupEvent);
            subject.OnCompleted ();
            subject.Dispose ();
        }

        private void ShowCancelButton () {
            this.CancelButton.gameObject.SetActive (true);
        }

        /// <summary>
        /// Releases the button subscriptions when Unity destroys the popup.
        /// </summary>
        private void OnDestroy () {
            if (!disposables.IsDisposed) {
                disposables.Dispose ();
            }
        }
    }
}
