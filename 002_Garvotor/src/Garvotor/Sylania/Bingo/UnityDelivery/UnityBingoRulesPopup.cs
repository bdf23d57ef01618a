/*
 * Rules popup with only a close button. Show activates the object and opens it through
 * PopupDisplayHandler, and ignores the bundle. The close button, Back and Hide all close it
 * through the handler.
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
    public class UnityBingoRulesPopup : MonoBehaviour, BackAble, Hideable, Showable<UnityBingoRulesPopup>
    {
        [SerializeField]
        private Button closeButton;
        [SerializeField]
        private PopupDisplayHandler popupDisplayHandler;

        private void Awake()
        {
            gameObject.SetActive(false);
            popupDisplayHandler.Setup(gameObject);

            // SelectMany starts one close for each click. This subscription is never disposed.
            closeButton.OnClickAsObservable()
                .SelectMany(_ => Close())
                .Subscribe();
        }

        private IObservable<Unit> Close()
        {
            return popupDisplayHandler.Close("close");
        }

        public void OnBack()
        {
            closeButton.SimulateClick();
        }

        public void Hide()
        {
            // Unlike the resign modal, Hide closes through the handler instead of just
            // deactivating the object.
            Close().Subscribe();
        }

        public Type GetViewType()
        {
            return GetType();
        }

        public IObservable<Unit> Show(ViewBundle<UnityBingoRulesPopup> viewBundle)
        {
            gameObject.SetActive(true);
            return popupDisplayHandler.Open(string.Empty);
        }
    }
}
