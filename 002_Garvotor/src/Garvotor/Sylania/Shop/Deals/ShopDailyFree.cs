/*
 * Drives a free daily deal card that counts down once per second to an expiry time. Callers set
 * the expiry with SetDealsExpirationDate before calling InitializeTimer. InitializeTimer starts a
 * UniRx timer that rewrites the remaining-time text until it reaches zero, and the subscription is
 * held in a Disposer that OnDestroy releases. Trade plays the feedback animation and swaps the
 * button for the bought label. SetImage shares one loaded sprite between the card and the feedback
 * image.
 */
using Garvotor.Sylania.Shared.Core;
using JetBrains.Annotations;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using System;
using Garvotor.Utilities.Rx;
using Functional.Maybe;

namespace Garvotor.Sylania.Shop.Deals
{
    public class ShopDailyFree : MonoBehaviour, Tradeable
    {
        [UsedImplicitly, CanBeNull, SerializeField] private Button tradeButton;
        [UsedImplicitly, CanBeNull, SerializeField] private TextMeshProUGUI rewardAmount;
        [UsedImplicitly, SerializeField] private Image rewardImage;
        [UsedImplicitly, CanBeNull, SerializeField] private GameObject boughtLabel;
        [UsedImplicitly, SerializeField] private TextMeshProUGUI remainingTime;
        [UsedImplicitly, CanBeNull, SerializeField] private Animator feedbackAnimator;
        [UsedImplicitly, CanBeNull, SerializeField] private TextMeshProUGUI feedbackRewardAmount;
        [UsedImplicitly, CanBeNull, SerializeField] private Image feedbackRewardImage;
        
        
        private DateTime dealsExpirationDate;
        private readonly Disposer disposer = new Disposer();

        public void SetTradeAction(Action<string> onPurchase, string productId)
        {
            // Each call adds another listener, so calling this twice makes one click invoke
            // onPurchase twice.
            tradeButton.onClick.AddListener(() => onPurchase(productId));
        }

        public void SetRewardAmount(int amount)
        {
            // With amount 5 the feedback shows "+5" and the card shows "x5".
            feedbackRewardAmount.text = "+" + amount;
            rewardAmount.text = "x" + amount;
        }

        public void SetTradeable(bool value)
        {
            tradeButton.gameObject.SetActive(value);
            boughtLabel.gameObject.SetActive(!value);
        }

        public void Trade()
        {
            feedbackAnimator.SetTrigger("play");
            SetTradeable(false);
        }

        public virtual void InitializeTimer()
        {
            // The first tick fires at once and then every second. First completes the sequence on
            // the first tick whose remaining seconds are zero or less, which stops the timer.
            Observable.Timer(TimeSpan.Zero, TimeSpan.FromSeconds(1))
                .First(_ => UpdateRemainingTime() <= 0)
                .Subscribe()
                .AddTo(disposer);
        }
        
        private void OnDestroy()
        {
            disposer.Dispose();
        }

        private int UpdateRemainingTime()
        {
            var remainingSeconds = GetRemainingTime();
            var timeSpan = TimeSpan.FromSeconds(remainingSeconds);
            // Only the Hours, Minutes and Seconds components are used, so whole days are dropped:
            // 3725 seconds gives 01:02:05.
            var timeToExpire = String.Format("{0:D2}:{1:D2}:{2:D2}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
            remainingTime.text = timeToExpire;
            return remainingSeconds;
        }

        private int GetRemainingTime()
        {
            // The cast truncates toward zero, so 59.9 seconds left counts as 59.
            return (int) (dealsExpirationDate - DateTime.UtcNow).TotalSeconds;
        }

        public void SetImage(string imageName)
        {
            var path = ImagePath(imageName);
            Sprite sprite = Resources.Load<Sprite>(path);
            rewardImage.sprite = sprite;
            // The feedback image is optional, and ToMaybe skips the assignment when it is null.
            feedbackRewardImage.ToMaybe().Do(image =>
            {
                image.sprite = sprite;
            });
        }

        private static string ImagePath(string imageName)
        {
            return "Sprites/DailyDeals/" + imageName;
        }

        public void SetDealsExpirationDate(DateTime dealsExpirationDate)
        {
            this.dealsExpirationDate = dealsExpirationDate;
        }
    }
}
