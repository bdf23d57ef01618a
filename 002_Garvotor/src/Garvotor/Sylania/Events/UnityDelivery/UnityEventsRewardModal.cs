/*
 * Modal that shows a gold reward and reports when the player dismisses it. Show opens the popup,
 * lets the bundle fill it (for example through SetGoldAmount), and returns a stream that fires
 * when the collect button or back closes the popup. Hide closes the popup without firing that
 * stream.
 */
using System;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using Garvotor.Sylania.Utils;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Events.UnityDelivery
{
    public class UnityEventsRewardModal : MonoBehaviour, BackAble, Hideable, Showable<UnityEventsRewardModal>
    {
        [SerializeField] private TextMeshProUGUI amountText;
        [SerializeField] private PopupDisplayHandler displayHandler;
        [SerializeField] private Button collectButton;
        
        /// <summary>
        /// One subject shared by every Show call and only ever given OnNext, so earlier subscribers
        /// also receive later close signals unless they unsubscribe.
        /// </summary>
        private readonly ISubject<Unit> closeSubject = new Subject<Unit>();

        private void Awake()
        {
            displayHandler.Setup(gameObject);
            collectButton.onClick.AddListener(() => OnCollectButtonClicked());
        }

        public IObservable<Unit> Show(ViewBundle<UnityEventsRewardModal> viewBundle)
        {
            displayHandler.Open(string.Empty).Subscribe();
            viewBundle.Apply(this);
            
            return closeSubject;
        }

        public void Hide()
        {
            displayHandler.Close("close").Subscribe();
        }

        public void SetGoldAmount(int amount)
        {
            amountText.text = $"+{amount}";
        }
        
        private void OnCollectButtonClicked()
        {
            // The signal goes out only after the handler's close observable emits, so Show's
            // subscribers react once the popup has closed.
            displayHandler.Close("close").Subscribe(_ => closeSubject.OnNext(Unit.Default));
        }

        public Type GetViewType()
        {
            return typeof(UnityEventsRewardModal);
        }

        public void OnBack() => OnCollectButtonClicked();
    }

}
