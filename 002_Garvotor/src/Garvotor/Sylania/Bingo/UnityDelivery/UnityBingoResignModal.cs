/*
 * Confirmation popup for resigning a bingo game. Show applies the bundle, which stores the resign
 * action, and then opens the popup through PopupDisplayHandler. Cancel, back and resign all close
 * the popup, but only resign runs the stored action, once the close observable emits. Awake wires
 * both buttons and hides the object until it is shown.
 */
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using Garvotor.Sylania.Utils;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Bingo.UnityDelivery
{
    public class UnityBingoResignModal : MonoBehaviour, BackAble, Hideable, Showable<UnityBingoResignModal>
    {
        private Action ResignAction;
        
        [SerializeField]
        private PopupDisplayHandler popupDisplayHandler;
        [SerializeField]
        private Button cancelButton;
        [SerializeField]
        private Button resignButton;

        private void Awake()
        {
            cancelButton.onClick.AddListener(OnCancelClick);
            resignButton.onClick.AddListener(OnResignClick);
            
            popupDisplayHandler.Setup(gameObject);

            // The object starts inactive and becomes visible only through Show.
            Hide();
        }
        public IObservable<Unit> Show(ViewBundle<UnityBingoResignModal> viewBundle)
        {
            // The bundle is applied before opening, so the resign action is in place before the
            // user can press resign.
            viewBundle.Apply(this);
            return popupDisplayHandler.Open(string.Empty);
        }
        
        private void OnCancelClick()
        {
            Close().Subscribe();
        }

        private void OnResignClick()
        {
            // The action runs only when the close observable emits, so the popup is already
            // closing when the resignation happens.
            Close().Do(_ => { ResignAction.Invoke(); }).Subscribe();
        }

        private IObservable<Unit> Close()
        {
            return popupDisplayHandler.Close("close");
        }

        public void OnBack()
        {
            // Back goes through the cancel button, so it behaves exactly like pressing cancel.
            cancelButton.SimulateClick();
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public Type GetViewType()
        {
            return typeof(UnityBingoResignModal);
        }

        public void Prepare(Action resignAction)
        {
            this.ResignAction = resignAction;
        }
    }
}
