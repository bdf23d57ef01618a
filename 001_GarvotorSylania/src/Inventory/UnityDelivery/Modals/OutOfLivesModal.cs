/*
 * Unity view for the out-of-lives popup. It wires its buttons to events the presenter listens to,
 * shows the refill price, and toggles the pay, life request and video reward sections. Opening and
 * closing go through PopupDisplayHandler. Closing raises OnClose once the close emits, whether it
 * starts from the close button, the back action or the presenter.
 */
using System;
using Garvotor.Sylania.Inventory.UnityDelivery.Widgets;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using Garvotor.Sylania.Utils;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

// ReSharper disable once CheckNamespace

namespace Garvotor.Sylania.Inventory.UnityDelivery.Modals
{
    public class OutOfLivesModal : MonoBehaviour, BackAble
    {
        [SerializeField] public UnityLivesCounterWidget timer;
        [SerializeField] private PopupDisplayHandler popupDisplayHandler;
        [SerializeField] private Button closeButton;
        [SerializeField] private Button payToRefillButton;
        [SerializeField] private Button lifeRequestButton;
        [SerializeField] private Button watchVideoButton;
        [SerializeField] private GameObject videoRewardContent;
        [SerializeField] private TMPro.TextMeshProUGUI payToRefillLivesText;

        /// <summary>
        /// Defaults to an empty handler, so Hide can raise it without any listener attached.
        /// </summary>
        public event Action OnClose = () => { };
        public event Action OnPayToRefillClick;
        public event Action OnLifeRequestButtonClick;
        public event Action OnWatchVideo;

        private void Awake()
        {
            popupDisplayHandler.Setup(gameObject);
            // The popup starts hidden; Show opens it through the display handler.
            gameObject.SetActive(false);
            closeButton.onClick.AddListener(OnCloseButtonClick);
            payToRefillButton.onClick.AddListener(() => OnPayToRefillClick());
            lifeRequestButton.onClick.AddListener(() => OnLifeRequestButtonClick());
            watchVideoButton.onClick.AddListener(() => OnWatchVideo());
        }

        public virtual void Show(int cost)
        {
            payToRefillLivesText.text = cost.ToString();
            payToRefillButton.gameObject.SetActive(true);
            // Subscribed here, so Show opens the popup without the caller having to hold the
            // stream.
            popupDisplayHandler.Open(string.Empty).Subscribe();
        }

        public virtual IObservable<Unit> Hide()
        {
            // OnClose is raised inside Do, so it only fires for a caller that subscribes to the
            // returned stream.
            return popupDisplayHandler.Close("close").Do(_ => OnClose());
        }

        public virtual void ShowPayToRefillButton(bool enabled = true)
        {
            payToRefillButton.gameObject.SetActive(enabled);
        }

        public virtual void ShowLifeRequestButton(bool enabled)
        {
            lifeRequestButton.gameObject.SetActive(enabled);
        }

        private void OnCloseButtonClick()
        {
            Hide().Subscribe();
        }

        public void OnBack()
        {
            // Back reuses the close button's click, so both paths close the popup the same way.
            closeButton.SimulateClick();
        }

        public virtual void ShowVideoRewardButton(bool enabled = true)
        {
            // Toggles the whole video reward content, not just watchVideoButton.
            videoRewardContent.gameObject.SetActive(enabled);
        }
    }
}
