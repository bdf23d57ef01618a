/*
 * Shows the streak rules in a Unity popup. Awake wires the close button, starts the object hidden
 * and hands it to the popup handler; Show opens it through that handler. Back navigation and the
 * close button end in the same Close call.
 */
using Garvotor.Sylania.Shared.Presentation.Navigation;
using UnityEngine;
using UnityEngine.UI;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using Garvotor.Sylania.Utils;
using Garvotor.Sylania.Shared.Presentation;
using System;
using UniRx;

namespace Garvotor.Sylania.StreaksMode.Presentation
{

    public class StreaksRulesModal : MonoBehaviour, BackAble, Hideable, Showable<StreaksRulesModal>
    {
        [SerializeField] private Button closeButton = default;
        [SerializeField] private PopupDisplayHandler popupDisplayHandler = default;
        
        private void Awake()
        {
            closeButton.onClick.AddListener(Close);
            // The object starts inactive, so it appears only when Show opens it.
            gameObject.SetActive(false);
            popupDisplayHandler.Setup(gameObject);
        }

        public UniRx.IObservable<Unit> Show(ViewBundle<StreaksRulesModal> viewBundle)
        {
            return popupDisplayHandler.Open(string.Empty);
        }
        
        private void Close()
        {
            popupDisplayHandler.Close("close").Subscribe();
        }

        public void OnBack()
        {
            // Back presses reuse the button's listener, so Close runs exactly as on a tap.
            closeButton.SimulateClick();
        }
        
        /// <summary>
        /// Hide only deactivates the object and does not go through the popup handler.
        /// </summary>
        public void Hide() => gameObject.SetActive(false);

        public Type GetViewType()
        {
            return typeof(StreaksRulesModal);
        }
        
        public static StreaksRulesBundle GetBundle()
        {
            return new StreaksRulesBundle();
        }
    }
}
