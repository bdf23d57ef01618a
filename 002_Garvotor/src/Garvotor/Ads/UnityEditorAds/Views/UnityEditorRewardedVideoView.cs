/*
 * Rewarded-video view that, on Awake, counts down from TIME in the timer Text once per second.
 * When the countdown completes it raises OnReward. Handlers added through AddRewardedHandler run
 * at that moment, including the logging one added in Awake. Destroy stops the timer before
 * destroying the GameObject.
 */
using System;
using Garvotor.Ads.UnityEditorAds.Abstractions;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Garvotor.Ads.UnityEditorAds.Views
{
    public class UnityEditorRewardedVideoView : UnityEditorAdView
    {
        [SerializeField] private Text timer;

        private const int TIME = 3;
        private IDisposable timerSubscription;

        /// <summary>
        /// Starting with an empty delegate means OnReward() can be invoked without a null check.
        /// </summary>
        private event Action OnReward = ()=>{};

        protected override void Awake()
        {
            base.Awake();
            AddRewardedHandler(() =>
            {
                Debug.Log($"{name} rewarded");
            });
            StartCountdown(TIME, timer);
        }

        public void AddRewardedHandler(Action onReward)
        {
            OnReward += onReward;
        }
        
        private void StartCountdown(int startingTime, Text view)
        {
            view.text = startingTime.ToString();
            // With 3: the text shows "3", Interval emits 0, 1 and 2 after one, two and three
            // seconds, so the text shows 2, 1 and 0. Take(3) then completes and OnReward fires.
            timerSubscription = 
                Observable
                    .Interval(TimeSpan.FromSeconds(1))
                    .Take(startingTime)
                    .Do(interval => view.text = (startingTime - interval - 1).ToString())
                    .DoOnCompleted(() => OnReward())
                    .Subscribe();
        }
        public void Destroy()
        {
            // Disposing first stops the interval, so OnReward cannot fire after the view is gone.
            timerSubscription?.Dispose();
            Object.Destroy(gameObject);
        }
    }
}
