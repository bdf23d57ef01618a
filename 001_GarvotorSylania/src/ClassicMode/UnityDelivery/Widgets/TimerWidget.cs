/*
 * Counts down a whole number of seconds on a radial fill and a text label, and drives animator
 * triggers and a hurry-up sound as time runs low. SetUpClock stores the duration and callback and
 * resets the display. StartClock runs only after SetUpClock and before StopClock, and it polls the
 * wall clock each frame through a UniRx pipeline. That pipeline updates the fill every frame, but
 * changes the label, animation and sound only when the rounded remaining seconds change. When the
 * count reaches zero the pipeline completes, sets the fill to 1 and calls onFinish.
 */
using System;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Utilities.Rx;
using TMPro;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.ClassicMode.UnityDelivery.Widgets
{
    [Serializable]
    internal class TimerWidget
    {
        [SerializeField] private Image Fill;
        [SerializeField] private Image Background;
        [SerializeField] private TextMeshProUGUI Text;
        [SerializeField] private AudioClip hurryUpSound;
        [SerializeField] private Animator animator;

        private IDisposable timeUpFeedback;
        private SoundPlayer soundPlayer;
        private TimeSpan timerTime;
        private DateTime startTime;
        private int remainingSeconds;
        private Action onFinish;
        private Garvotor.Utilities.Rx.Disposer subscriptions;
        /// <summary>
        /// SetUpClock sets this and StopClock clears it, so a stopped clock can restart only after
        /// a new SetUpClock.
        /// </summary>
        private bool mustStart;

        public void Setup(SoundPlayer soundPlayer)
        {
            this.soundPlayer = soundPlayer;
        }

        public void SetUpClock(int time, Action onFinish, Garvotor.Utilities.Rx.Disposer subscriptions)
        {
            timerTime = TimeSpan.FromSeconds(time);
            remainingSeconds = Seconds(timerTime);
            this.onFinish = onFinish;
            this.subscriptions = subscriptions;
            // Before the clock starts, the label shows the full duration and the fill restarts at
            // 0.
            SetClockTime();
            FillRadial();
            mustStart = true;

            //Es necesario setear en falso y volver a realizar un SetActive(true) for para evitar la intrusión de vuelta de las animaciones.
            animator.gameObject.SetActive(false);
            animator.gameObject.SetActive(true);
            animator.enabled = true;

        }

        public void StartClock()
        {
            if (!mustStart)
            {
                return;
            }
            // This is UTC wall-clock time, so the countdown ignores Unity's time scale and the
            // elapsed time stays correct across dropped frames.
            startTime = GetNow();

            timeUpFeedback = Observable.EveryUpdate()
                .Select(_ => ElapsedTime())
                .Do(SetRadial)
                .Where(SecondsChanged)
                .Do(_ => SetClockTime())
                .Do(SetAnimation)
                .Do(HurryUpSound)
                .TakeWhile(TimeRemaining)
                .SubscribeToCompletion(() =>
                {
                    EmptyRadial();
                    onFinish();
                });

            subscriptions.Add(timeUpFeedback);
        }

        public void StopClock()
        {
            // Uses the null-conditional operator because StopClock may be called before any
            // StartClock.
            timeUpFeedback?.Dispose();
            mustStart = false;
            StopAnimation();
        }

        private bool SecondsChanged(TimeSpan elapsedTime)
        {
            var newRemainingSeconds = RemainingSeconds(elapsedTime);
            var changed = !newRemainingSeconds.Equals(remainingSeconds);
            if (changed)
            {
                remainingSeconds = newRemainingSeconds;
            }

            return changed;
        }

        private void SetRadial(TimeSpan elapsedTime)
        {
            // Gives the fraction of time used, rising from 0 to 1; for example, 7,500 ms elapsed
            // on a 30 s timer gives 0.25.
            Fill.fillAmount = (float) Miliseconds(elapsedTime) / (float) Miliseconds(timerTime);
        }

        private void EmptyRadial()
        {
            Fill.fillAmount = 1.0f;
        }

        private void FillRadial()
        {
            Fill.fillAmount = 0.0f;
        }

        private void SetClockTime()
        {
            Text.text = $"{remainingSeconds}";
        }

        private void SetAnimation(TimeSpan obj)
        {

            // A beat plays on every second above 5 and an alert plays once at exactly 5; from 4
            // down to 0 no new trigger is set.
            if (remainingSeconds > 5)
            {
                PlayBeat();
            }

            if(remainingSeconds == 5)
            {
                PlayAlert();
            }
        }

        private void HurryUpSound(TimeSpan elapsedTime)
        {
            // Runs on every changed second from 10 down to 0, each time after a 100 ms delay.
            if (remainingSeconds <= 10)
            {
                Observable.Timer(TimeSpan.FromMilliseconds(100))
                        .Do(_ => PlayHurryUp())
                        .Subscribe();
            }
        }

        private bool TimeRemaining(TimeSpan elapsedTime)
        {
            return remainingSeconds > 0;
        }

        private int RemainingSeconds(TimeSpan elapsedTime)
        {
            var remainingTime = Seconds(timerTime);
            var time = Seconds(elapsedTime);

            // Both values are rounded before subtracting, so on a 30 s timer an elapsed 0.6 s
            // rounds to 1 and the label shows 29; the result is clamped at 0.
            return Math.Max(0, remainingTime - time);
        }

        private int Seconds(TimeSpan timespan)
        {

            return Mathf.RoundToInt((float) timespan.TotalSeconds);
        }

        private long Miliseconds(TimeSpan timespan)
        {

            return (long) Mathf.RoundToInt((float) timespan.TotalMilliseconds);
        }

        private void PlayHurryUp()
        {
            soundPlayer.Play(hurryUpSound);
        }

        private void StopAnimation()
        {
            animator.enabled = false;
        }

        private void PlayBeat()
        {
            animator.enabled = true;
            animator.SetTrigger("beat");
        }

        private void PlayAlert()
        {
            animator.enabled = true;
            animator.SetTrigger("alert");
        }

        public UniRx.IObservable<Unit> PlayExtraTime()
        {
            animator.enabled = true;
            animator.SetTrigger("extra");
            // Emits once and then completes, the first time a state reported by the animator's
            // ObservableStateMachineTrigger behaviour passes 0.2 normalized time; the controller
            // must contain that behaviour.
            return animator.GetBehaviour<ObservableStateMachineTrigger>().OnStateUpdateAsObservable().First(info => info.StateInfo.normalizedTime > 0.2f).AsUnitObservable();
        }

        private TimeSpan ElapsedTime()
        {
            return GetNow() - startTime;
        }

        private DateTime GetNow()
        {
            return DateTime.UtcNow;
        }
    }
}
