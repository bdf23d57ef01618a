/*
 * Unity view for the another-chance modal. It wires its buttons to three events, lays out one of
 * three button sets when opened, and hands opening and closing to popupDisplayHandler. Presenters
 * subscribe to the events after fetching the view and rely on Hide to drop every subscriber at
 * once. Both gold buttons raise the same OnAcceptWithGold event, so subscribers do not need to
 * know which layout is shown.
 */
using System;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using Garvotor.Sylania.Utils;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.AnotherChance.UnityDelivery
{
    public class AnotherChanceModal : MonoBehaviour, BackAble
    {
        [SerializeField]
        private PopupDisplayHandler popupDisplayHandler;

        [SerializeField]
        private GameObject heart;
        
        [SerializeField]
        private GameObject goldBigButtonSpotlight;
        
        [SerializeField]
        private GameObject goldSmallButtonSpotlight;

        [SerializeField]
        private Button acceptWithGoldBigButton;
        
        [SerializeField]
        private Button acceptWithGoldSmallButton;

        [SerializeField]
        private Button acceptWithVideoSmallButton;

        [SerializeField]
        private Button closeButton;

        [SerializeField]
        private TMPro.TextMeshProUGUI goldBigButtonValueText;
        
        [SerializeField]
        private TMPro.TextMeshProUGUI goldSmallButtonValueText;
        
        public event Action OnClose;
        public event Action OnAcceptWithGold;
        public event Action OnAcceptWithVideo;

        /// <summary>
        /// Each listener reads the event field at click time, so handlers added or reset later are
        /// still used. Calling Hide here starts the modal inactive with a no-op delegate in every
        /// event, so a click with no presenter attached does nothing instead of invoking null.
        /// </summary>
        private void Awake()
        {
            popupDisplayHandler.Setup(gameObject);
            acceptWithVideoSmallButton.onClick.AddListener(() => OnAcceptWithVideo());
            acceptWithGoldBigButton.onClick.AddListener(() => OnAcceptWithGold());
            acceptWithGoldSmallButton.onClick.AddListener(() => OnAcceptWithGold());
            closeButton.onClick.AddListener(() => OnClose());
            Hide();
        }

        /// <summary>
        /// Gold-only layout: the big gold button shows the price, so cost 5 sets its text to "5".
        /// The heart is shown only when showLife is true.
        /// </summary>
        public virtual IObservable<Unit> OpenWithGoldButton(int cost, bool showLife = true)
        {
            acceptWithGoldBigButton.gameObject.SetActive(true);
            acceptWithVideoSmallButton.gameObject.SetActive(false);
            acceptWithGoldSmallButton.gameObject.SetActive(false);
            goldBigButtonValueText.text = cost.ToString();
            heart.SetActive(showLife);
            return popupDisplayHandler.Open(string.Empty);
        }
        
        /// <summary>
        /// Gold-and-video layout: the small gold button carries the price next to the video button.
        /// </summary>
        public virtual IObservable<Unit> OpenWithGoldAndVideoButtons(int cost, bool showLife = true)
        {
            acceptWithGoldBigButton.gameObject.SetActive(false);
            acceptWithVideoSmallButton.gameObject.SetActive(true);
            acceptWithGoldSmallButton.gameObject.SetActive(true);
            goldSmallButtonValueText.text = cost.ToString();
            heart.SetActive(showLife);
            return popupDisplayHandler.Open(string.Empty);
        }

        public virtual IObservable<Unit> OpenWithVideoButton(bool showLife = true)
        {
            // Video-only layout: the video button alone, no gold button.
            acceptWithGoldBigButton.gameObject.SetActive(false);
            acceptWithVideoSmallButton.gameObject.SetActive(true);
            acceptWithGoldSmallButton.gameObject.SetActive(false);
            heart.SetActive(showLife);
            return popupDisplayHandler.Open(string.Empty);
        }

        /// <summary>
        /// Passes "cancel" to the handler when a life is lost and "close" otherwise.
        /// </summary>
        public virtual IObservable<Unit> Close(bool lifeLost = false)
        {
            return popupDisplayHandler.Close(lifeLost ? "cancel" : "close");
        }

        public bool IsShowing()
        {
            // activeInHierarchy is also false when a parent object is inactive, even if this
            // object itself is active.
            return gameObject.activeInHierarchy;
        }

        /// <summary>
        /// Deactivates the object and replaces every event with a no-op delegate, dropping all
        /// subscribers at once.
        /// </summary>
        public void Hide()
        {
            gameObject.SetActive(false);
            OnClose = () => { };
            OnAcceptWithVideo = () => { };
            OnAcceptWithGold = () => { };
        }

        /// <summary>
        /// The small gold button is active only in the gold-and-video layout, so this returns the
        /// gold button of whichever layout is shown.
        /// </summary>
        public Button GetContinueButton()
        {
            if (acceptWithGoldSmallButton.gameObject.activeInHierarchy)
            {
                return acceptWithGoldSmallButton;
            }

            return acceptWithGoldBigButton;
        }
        
        /// <summary>
        /// Picks the spotlight that matches the button GetContinueButton returns.
        /// </summary>
        public GameObject GetContinueButtonSpotlight()
        {
            if (acceptWithGoldSmallButton.gameObject.activeInHierarchy)
            {
                return goldSmallButtonSpotlight;
            }

            return goldBigButtonSpotlight;
        }

        /// <summary>
        /// A back action is handled as a press of the close button, so it raises OnClose through
        /// the same listener.
        /// </summary>
        public void OnBack()
        {
            closeButton.SimulateClick();
        }
    }
}
