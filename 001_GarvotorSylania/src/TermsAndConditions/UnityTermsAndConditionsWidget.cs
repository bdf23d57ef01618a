/*
 * A Unity panel that asks the player to accept terms: Show stores two callbacks and activates the
 * object, the OK button runs the accept callback and then hides the panel, and the terms button
 * runs its callback and then opens a web page.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.TermsAndConditions
{
    public class UnityTermsAndConditionsWidget : MonoBehaviour, TermsAndConditionsWidget
    {
        [SerializeField] private Button okButton;

        [SerializeField] private Button termsAndConditionsButton;

        private Action acceptAction;

        private Action termsAction;

        private void Awake()
        {
            // Deactivates itself at once, so the panel stays hidden until Show is called.
            Hide();

            okButton.onClick.AddListener(OnOkClick);
            termsAndConditionsButton.onClick.AddListener(OnTermsClick);
        }

        public virtual void Show(Action doOnAccept, Action doOnTerms)
        {
            acceptAction = doOnAccept;
            termsAction = doOnTerms;

            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        private void OnOkClick()
        {
            acceptAction.Invoke();

            Hide();
        }
        
        private void OnTermsClick()
        {
            termsAction.Invoke();
            // The panel stays visible after the terms page opens, so the player can still accept.
            Application.OpenURL("http://company.example/terms");
        }
    }
}
