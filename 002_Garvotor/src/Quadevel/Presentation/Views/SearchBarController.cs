/*
 * Wraps a Unity InputField and a close button for a search bar. Awake builds an
 * InputFieldComponent from the field and writes both of its text streams back into the field's
 * text. Callers then read text changes through TextChangesObservable, hide the keyboard or clear
 * input through that component, and register close actions. Awake must run before any method that
 * uses the component.
 */
using Quadevel.Presentation.Components;
using Quadevel.Presentation.Factories;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace Quadevel.Presentation.Views
{
    public class SearchBarController : MonoBehaviour
    {
        public InputField InputTxtField;

        public UnityEngine.UI.Button CloseButton;

        InputFieldComponent inputFieldComponent;

        private void Awake()
        {
            ConfigureInputTxtField();
        }

        public void ListenToCloseButtonClick(UnityEngine.Events.UnityAction action)
        {
            // Reacts to pointer down rather than a full click. Each call adds another
            // subscription, so one press runs every registered action.
            CloseButton.OnPointerDownAsObservable().SubscribeOnMainThread().Subscribe(_ => 
               {
                action();
              });
        }

        public void HideCloseButton()
        {
            CloseButton.gameObject.SetActive(false);
        }

        public void ShowCloseButton()
        {
            CloseButton.gameObject.SetActive(true);
        }

        void ConfigureInputTxtField()
        {
            inputFieldComponent = SearchBarViewFactory.ProvideInputFieldComponent(InputTxtField);
            inputFieldComponent.OnTextChanged.Subscribe(UpdateText);
            inputFieldComponent.OnNewInput.Subscribe(UpdateText);
        }

        void UpdateText(string text)
        {
            InputTxtField.text = text;
        }

        public void HideKeyboard()
        {
            inputFieldComponent.HideKeyboard();
        }

        public UniRx.IObservable<string> TextChangesObservable ()
        {
            return inputFieldComponent.OnTextChanged;
        }

        public void ClearInput()
        {
            HideKeyboard();
            inputFieldComponent.SetText(string.Empty);
        }
    }

}
