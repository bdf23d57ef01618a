/*
 * Displays the classic mode rules in a popup driven by PopupDisplayHandler. Show binds the handler
 * to this GameObject and returns its open sequence for the caller to subscribe to. The close
 * button closes through the handler, whereas Hide deactivates the object directly.
 */
using System;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.ClassicMode.UnityDelivery
{
    public class UnityClassicModeRulesModal : MonoBehaviour, Showable<UnityClassicModeRulesModal>, Hideable
    {
        [SerializeField] private Button closeButton;
        [SerializeField] private PopupDisplayHandler popupDisplayHandler;

        private void Awake()
        {
            closeButton.onClick.AddListener(Close);
        }

        public void Close()
        {
            popupDisplayHandler.Close("close").Subscribe();
        }

        public static ClassicRulesBundle GetBundle()
        {
            return new ClassicRulesBundle();
        }

        public IObservable<Unit> Show(ViewBundle<UnityClassicModeRulesModal> viewBundle)
        {
            // Setup runs on every Show, unlike the modals that call it once in Awake.
            popupDisplayHandler.Setup(gameObject);
            return popupDisplayHandler.Open(string.Empty);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public Type GetViewType()
        {
            return typeof(UnityClassicModeRulesModal);
        }
    }
}
