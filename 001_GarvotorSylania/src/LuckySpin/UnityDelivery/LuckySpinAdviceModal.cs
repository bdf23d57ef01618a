/*
 * Unity popup that asks the player to confirm leaving the lucky spin. It starts inactive and
 * relays the close button, the spin button and the back action to the OnClose and OnSpin callbacks
 * set by its owner.
 */
using System;
using Garvotor.Sylania.DevelopmentTools;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using Garvotor.Sylania.Utils;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Garvotor.Sylania.LuckySpin.UnityDelivery
{
    public class LuckySpinAdviceModal: MonoBehaviour, BackAble
    {
        [SerializeField] private Button closeButton;
        [SerializeField] private Button spinButton;
        [SerializeField] private PopupDisplayHandler popup;

        [CanBeNull] public Action OnClose;
        [CanBeNull] public Action OnSpin;
        
        private void Awake() {
            popup.Setup(gameObject);
            // The listeners read the fields at click time, so callbacks assigned after Awake still
            // apply; a click while the field is null throws NullReferenceException.
            closeButton.onClick.AddListener(() => OnClose());
            spinButton.onClick.AddListener(() => OnSpin());
            gameObject.SetActive(false);
        }
        
        public void Show() {
            // Show subscribes to the open animation itself, while Hide returns the close
            // observable for the caller to subscribe.
            popup.Open(string.Empty).Subscribe();
        }

        public IObservable<Unit> Hide() {
            return popup.Close("close");
        }

        public void OnBack() {
            OnClose();
        }
    }
}
