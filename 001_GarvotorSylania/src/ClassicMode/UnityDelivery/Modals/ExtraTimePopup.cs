/*
 * Offers the player a paid extra-time choice with a six-second countdown and reports the outcome
 * as a bool. Show fills in the cost from a payment receipt, then races three outcomes: the accept
 * click gives true, while the cancel click (also reached by back) and the countdown running out
 * give false. Whichever comes first hides the popup and is passed to the caller's observer. The
 * click observables are built in Awake, so Awake must run before any Show.
 */
using System;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Utils;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.ClassicMode.UnityDelivery.Modals
{
    public class ExtraTimePopup : MonoBehaviour, BackAble, Hideable, Showable<ExtraTimePopup>
    {
        [SerializeField] private Button acceptButton;
        [SerializeField] private Button cancelButton;
        [SerializeField] private TextMeshProUGUI timer;
        [SerializeField] private GameObject stockObject;
        [SerializeField] private GameObject goldObject;
        [SerializeField] private TextMeshProUGUI stockCost;
        [SerializeField] private TextMeshProUGUI goldCost;

        private IObservable<bool> onAccept;
        private IObservable<bool> onCancel;

        /// <summary>
        /// Countdown length in seconds, consumed through Time.deltaTime, so it follows Unity's
        /// scaled game time.
        /// </summary>
        private static float TimeToAccept => 6f;

        private void Awake()
        {
            onAccept = acceptButton.onClick.AsObservable().Select(_ => true);
            onCancel = cancelButton.onClick.AsObservable().Select(_ => false);

            gameObject.SetActive(false);
        }

        public IObservable<Unit> Show(ViewBundle<ExtraTimePopup> viewBundle)
        {
            gameObject.SetActive(true);
            viewBundle.Apply(this);
            return Observable.ReturnUnit();
        }

        public virtual void Show(PaymentReceipt paymentReceipt, IObserver<bool> observer)
        {
            ShowCost(paymentReceipt);
            gameObject.SetActive(true);

            var timeLeft = TimeToAccept;
            // Each frame subtracts the frame time and redraws the label. TakeWhile completes once
            // timeLeft reaches zero or below, and Last then yields a single false for the timeout.
            var onTimeOut = Observable.EveryUpdate().
                Do(_ => timeLeft -= Time.deltaTime).
                Do(_ => timer.text = GenerateTimeText(timeLeft)).
                TakeWhile(_ => timeLeft > 0).
                Last().
                Select(_ => false);

            // First keeps only the earliest of the three outcomes, so anything that fires after it
            // is not seen by this subscription.
            Observable
                .Merge(onAccept, onCancel, onTimeOut)
                .First()
                .Do(_ => Hide())
                .Subscribe(result => { observer.OnNext(result); });
        }
        
        private string GenerateTimeText(float timeLeft)
        {
            // Clamping to TimeToAccept - 1 and truncating makes the label count from 5 down to 0.
            // For example, 5.7 shows 5, 4.3 shows 4, and the final second, including a slightly
            // negative last frame, shows 0.
            var roundTimeLeft = (int) Mathf.Min(timeLeft, TimeToAccept - 1);
            return roundTimeLeft + "\"";
        }

        private void ShowCost(PaymentReceipt paymentReceipt)
        {
            var paymentFrom = paymentReceipt.paymentFrom;
            // A receipt paid from neither Stock nor Gold leaves both cost displays as they were.
            if (paymentFrom.Equals(PaymentFrom.Stock))
            {
                ShowStockBalance(paymentReceipt.balance);
            }
            else if (paymentFrom.Equals(PaymentFrom.Gold))
            {
                ShowGoldCost(paymentReceipt.amount);
            }
        }

        private void ShowStockBalance(int balance)
        {
            stockObject.SetActive(true);
            goldObject.SetActive(false);
            stockCost.text = string.Format("x{0}", balance);
        }

        private void ShowGoldCost(int cost)
        {
            stockObject.SetActive(false);
            goldObject.SetActive(true);
            goldCost.text = string.Format("{0}", cost);
        }

        public void OnBack()
        {
            // Sends the back button through the cancel button's click, so it reaches onCancel and
            // resolves as false.
            cancelButton.SimulateClick();
        }

        public void Prepare(PaymentReceipt paymentReceipt, IObserver<bool> observer)
        {
            Show(paymentReceipt, observer);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public Type GetViewType()
        {
            return typeof(ExtraTimePopup);
        }
    }
}
