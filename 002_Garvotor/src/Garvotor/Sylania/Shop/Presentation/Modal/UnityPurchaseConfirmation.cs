/*
 * Shows the outcome of a shop purchase in a modal with a message, one button and either a success
 * or an error image. Awake gets a presenter from the shop provider, wires the button and hides the
 * view. Prepare stores the button callback and hands the result to that presenter, while
 * ShowSuccessful and ShowError fill in the texts, swap the images and make the view visible.
 * Clicking the button, or going back, runs the stored callback and then hides the modal.
 */
using System;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shop.Core.Domain;
using Garvotor.Sylania.Shop.Infrastructure.Provider;
using Garvotor.Sylania.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Shop.Presentation.Modal
{
    public class UnityPurchaseConfirmation : MonoBehaviour, PurchaseResultWidget, BackAble, Showable<UnityPurchaseConfirmation>, Hideable
    {
        [SerializeField] private TextMeshProUGUI text;
        [SerializeField] private Button button;
        [SerializeField] private TextMeshProUGUI buttonText;

        [SerializeField] private GameObject successfulImage;
        [SerializeField] private GameObject errorImage;

        private Action OnButtonClickAction;
        private PurchaseResultPresenter presenter;
        private ViewBundle<UnityPurchaseConfirmation> bundle;

        private void Awake()
        {
            presenter = ShopPresenterProvider.ProvidePurchaseModalWidgetPresenter(this);
            button.onClick.AddListener(OnButtonClick);
            // Starts hidden. Show does not activate the object itself; only ShowSuccessful or
            // ShowError make it visible again.
            Hide();
        }

        public UniRx.IObservable<UniRx.Unit> Show(ViewBundle<UnityPurchaseConfirmation> viewBundle)
        {
            bundle = viewBundle;
            viewBundle.Apply(this);
            return UniRx.Observable.ReturnUnit();
        }

        public void Prepare(BuyProductResult buyProductResult, Action onButtonClicked)
        {
            // Must run before any click or back press, because OnButtonClick invokes this action
            // without a null check.
            OnButtonClickAction = onButtonClicked;
            presenter.Present(buyProductResult);
        }

        public void ShowSuccessful(string message, string buttonText)
        {
            SetTexts(message, buttonText);
            ActivateSuccessfulImage();
            gameObject.SetActive(true);
        }

        public void ShowError(string message, string buttonText)
        {
            SetTexts(message, buttonText);
            ActivateFailImage();
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public Type GetViewType()
        {
            return typeof(UnityPurchaseConfirmation);
        }

        public void OnBack()
        {
            // Back takes the same path as a tap, so the stored callback runs and the modal hides.
            button.SimulateClick();
        }

        private void OnButtonClick()
        {
            // The callback runs before Hide, so it executes while the modal is still active.
            OnButtonClickAction();
            Hide();
        }

        private void SetTexts(string message, string buttonText)
        {
            text.text = message;
            this.buttonText.text = buttonText;
        }

        private void ActivateSuccessfulImage()
        {
            errorImage.SetActive(false);
            successfulImage.SetActive(true);
        }

        private void ActivateFailImage()
        {
            errorImage.SetActive(true);
            successfulImage.SetActive(false);
        }
    }
}
