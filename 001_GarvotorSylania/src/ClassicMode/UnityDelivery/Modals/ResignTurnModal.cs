/*
 * Asks the player to confirm resigning the turn. Open stores the resign and cancel callbacks and
 * opens the popup through PopupDisplayHandler. Each button closes the popup first and then runs
 * its callback, and a back press acts as cancel.
 */
using System;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using Garvotor.Sylania.Utils;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.ClassicMode.UnityDelivery.Modals
{
    public class ResignTurnModal : MonoBehaviour, BackAble, Hideable, Showable<ResignTurnModal>
    {
        private Action CancelAction;
        private Action ResignAction;

        [SerializeField] private PopupDisplayHandler popupDisplayHandler;
        [SerializeField] private Button cancelButton;
        [SerializeField] private Button resignButton;

        private void Awake()
        {
            cancelButton.onClick.AddListener(OnCancelClick);
            resignButton.onClick.AddListener(OnResignClick);
            // Setup binds the handler to this GameObject once, here, before any Open uses it.
            popupDisplayHandler.Setup(gameObject);
            Hide();
        }

        public IObservable<Unit> Show(ViewBundle<ResignTurnModal> viewBundle)
        {
            gameObject.SetActive(true);
            viewBundle.Apply(this);
            return Observable.ReturnUnit();
        }

        public virtual void Open(Action resignAction, Action cancelAction)
        {
            ResignAction = resignAction;
            CancelAction = cancelAction;

            // Subscribe() starts the handler's open sequence; its emitted values are not used
            // here.
            popupDisplayHandler.Open(string.Empty).Subscribe();
        }

        private void Close()
        {
            popupDisplayHandler.Close("close").Subscribe();
        }

        private void OnCancelClick()
        {
            Close();
            // Close is requested before the callback runs, so the callback runs with the popup
            // already closing.
            CancelAction();
        }

        private void OnResignClick()
        {
            Close();
            ResignAction();
        }

        public void OnBack()
        {
            cancelButton.SimulateClick();
        }

        public virtual void Hide()
        {
            // Hide deactivates the object directly instead of going through
            // popupDisplayHandler.Close.
            gameObject.SetActive(false);
        }

        public Type GetViewType()
        {
            return typeof(ResignTurnModal);
        }
        
        public static ResignTurnViewBundle GetBundle(Action resignTurn, Action cancelResignTurn)
        {
            return new ResignTurnViewBundle(resignTurn, cancelResignTurn);
        }                    

        public void Prepare(Action resignTurn, Action cancelResignTurn)
        {
            Open(resignTurn, cancelResignTurn);
        }
    }
}
