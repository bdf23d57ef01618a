/*
 * Shows a purchase result modal. Show stores a view bundle and then activates the object, which
 * triggers OnEnable; OnEnable hands the widget to the bundle, and the bundle picks the
 * confirmation or error path through the presenter. ShowSuccessful and ShowError set the message,
 * the button label, the success or error icon and the action the OK button will run. Pressing OK
 * runs that action and then hides the modal.
 */
using System;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shop.Infrastructure.Provider;
using Garvotor.Sylania.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Shop.Presentation.Modal
{
    public class PurchaseModalWidget : MonoBehaviour, BackAble,
        Showable<PurchaseModalWidget>, Garvotor.Sylania.Shared.Presentation.Hideable
    {
        [SerializeField] TextMeshProUGUI text;
        [SerializeField] Button okButton;
        [SerializeField] TextMeshProUGUI okButtonText;

        [SerializeField] GameObject successfulImage;
        [SerializeField] GameObject errorImage;

        private Action okAction;

        private PurchaseModalPresenter presenter;
        /// <summary>
        /// Set by Show and read in OnEnable, so it must be assigned before the object is activated.
        /// </summary>
        private ViewBundle<PurchaseModalWidget> bundle;

        void Awake()
        {
            presenter = ShopPresenterProvider.ProvidePurchaseModalWidgetPresenter(this);
            // The modal starts hidden until Show is called.
            Hide();
            okButton.onClick.AddListener(OnOkClick);
        }

        public UniRx.IObservable<UniRx.Unit> Show(ViewBundle<PurchaseModalWidget> viewBundle)
        {
            // The bundle has to be stored before SetActive, because activating the object runs
            // OnEnable, which applies this bundle.
            bundle = viewBundle;
            gameObject.SetActive(true);
            // Shows synchronously, so the observable completes at once with a single Unit.
            return UniRx.Observable.ReturnUnit();
        }

        public virtual void ShowSuccessful(string anExplanation, string anOkText, Action anOkAction)
        {
            text.text = anExplanation;
            okButtonText.text = anOkText;
            okAction = anOkAction;

            errorImage.SetActive(false);
            // Both icon objects are set explicitly, so only the success icon stays active even if
            // an error was shown before.
            successfulImage.SetActive(true);
        }

        public virtual void ShowError(string anExplanation, string anOkText, Action anOkAction)
        {
            text.text = anExplanation;
            okButtonText.text = anOkText;
            okAction = anOkAction;

            errorImage.SetActive(true);
            successfulImage.SetActive(false);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public Type GetViewType()
        {
            return this.GetType();
        }

        void OnOkClick()
        {
            // The stored action runs before the modal hides.
            okAction();
            Hide();
        }

        public void OnBack()
        {
            // Back is routed through the OK button instead of calling Hide.
            okButton.SimulateClick();
        }

        public void PrepareConfirmation(Action onClose)
        {
            presenter.PresentPurchaseConfirmed(onClose);
        }

        public void PrepareError(string message){
            presenter.PresentPurchaseError(message);
        }

        private void OnEnable()
        {
            // The content is set up again each time the widget becomes active.
            bundle.Apply(this);
        }
    }
}
