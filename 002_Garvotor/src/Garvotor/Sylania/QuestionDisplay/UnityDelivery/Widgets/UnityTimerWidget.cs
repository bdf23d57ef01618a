/*
 * Runs a countdown clock, shown as a number and a radial fill, and drives it every frame from
 * wall-clock time. SetUpClock must come first: it stores the duration, the finish callback and the
 * caller's disposer, draws the start state and arms pendingStart. StartClock runs only when armed,
 * and StopClock disposes the running stream and disarms it. The stream updates the fill every
 * frame, but updates text, animation and hurry-up sound only when the rounded remaining seconds
 * change, and calls the callback when that count reaches zero.
 */
using System;
using Garvotor.Sylania.QuestionDisplay.Infrastructure.Providers;
using Garvotor.Sylania.QuestionDisplay.Presentation.Widgets;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Utilities.Rx;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;
using Object = UnityEngine.Object;

namespace Garvotor.Sylania.QuestionDisplay.UnityDelivery.Widgets
{
    public class UnityTimerWidget : MonoBehaviour, TimerWidget
    {
        public event Action OnShow;
        public event Action OnHide;

        [SerializeField] private Image Fill;
        [SerializeField] private Image Background;
        [SerializeField] private global::TMPro.TextMeshProUGUI Text;

        [SerializeField] private AudioClip hurryUpSound;

        [SerializeField] private Animator animator;

        /// <summary>
        /// The running per-frame subscription. It is also added to the caller's disposer, so either
        /// StopClock or the caller can end it.
        /// </summary>
        private IDisposable timeUpFeedback;

        private SoundPlayer soundPlayer;

        private TimeSpan timerTime;
        private DateTime startTime;

        /// <summary>
        /// Last whole-second count shown; SecondsChanged compares against it and updates it.
        /// </summary>
        private int remainingSeconds;

        private Action onFinish;
        private Disposer subscriptions;
        /// <summary>
        /// Set by SetUpClock and cleared by StopClock; StartClock does nothing while it is false.
        /// </summary>
        private bool pendingStart;

        private void Awake()
        {
            soundPlayer = ConfigurationProvider.GetSoundPlayer();
            PresenterProvider.For(this);
        }

        private void OnEnable()
        {
            OnShow();
        }

        private void OnDisable()
        {
            OnHide();
        }

        public void SetUpClock(int time, Action onFinish, Disposer subscriptions)
        {
            timerTime = TimeSpan.FromSeconds(time);
            remainingSeconds = Seconds(timerTime);
            this.onFinish = onFinish;
            this.subscriptions = subscriptions;

            SetClockTime();
            FillRadial();
            pendingStart = true;
            
            // Turning the animator's object off and on resets the Animator to its default state
            // before it is enabled again.
            animator.gameObject.SetActive(false);
            animator.gameObject.SetActive(true);
            animator.enabled = true;
        }

        public void StartClock()
        {
            if (!pendingStart)
            {
                return;
            }

            startTime = GetNow();

            SetClockTime();

            // TakeWhile completes on the first change where the count is 0. The Do steps before it
            // have already run for that change, so the text shows 0 and the hurry-up sound is
            // scheduled once more.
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
                    // Fill is set to 1 and then onFinish runs. If the stream is disposed first, by
                    // StopClock or the caller's disposer, neither of these happens.
                    EmptyRadial();
                    onFinish();
                });
            subscriptions.Add(timeUpFeedback);
        }

        public void StopClock()
        {
            if (timeUpFeedback != null)
            {
                timeUpFeedback.Dispose();
            }

            pendingStart = false;
            StopAnimation();
        }

        private bool SecondsChanged(TimeSpan elapsedTime)
        {
            // Example for a 10 s clock: at 0.4 s elapsed, 0.4 rounds to 0 and 10 remain, so there
            // is no change. At 0.6 s it rounds to 1 and 9 remain, so the first text change comes
            // about half a second in.
            int seconds = RemainingSeconds(elapsedTime);
            bool secondsChanged = !seconds.Equals(remainingSeconds);
            if (secondsChanged)
            {
                remainingSeconds = seconds;
            }

            return secondsChanged;
        }

        private void SetRadial(TimeSpan elapsedTime)
        {
            // Fill grows from 0 toward 1 as time passes; for example, 2500 ms of a 10000 ms clock
            // gives 0.25.
            Fill.fillAmount = (1f * Miliseconds(elapsedTime)) / Miliseconds(timerTime);
        }

        private void EmptyRadial()
        {
            Fill.fillAmount = 1;
        }

        private void FillRadial()
        {
            Fill.fillAmount = 0;
        }

        private void SetClockTime()
        {
            Text.text = string.Format("{0}", remainingSeconds);
        }

        /// <summary>
        /// Triggers a beat on each new second above 5 and an alert exactly at 5; below 5 no new
        /// trigger is set.
        /// </summary>
        private void SetAnimation(TimeSpan obj)
        {
            if (remainingSeconds > 5)
            {
                PlayBeat();
            }

            if (remainingSeconds == 5)
            {
                PlayAlert();
            }
        }

        private void HurryUpSound(TimeSpan elapsedTime)
        {
            // Schedules the sound 100 ms ahead for every second change at 10 or below, including
            // the final 0.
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
            int timerSeconds = Seconds(timerTime);
            int elapsedSeconds = Seconds(elapsedTime);

            // Clamped at 0, so elapsed time past the end never gives a negative count.
            return Math.Max(0, timerSeconds - elapsedSeconds);
        }

        private int Seconds(TimeSpan timespan)
        {
            // Rounds to the nearest whole second, so the shown count switches at half-second
            // points.
            return Mathf.RoundToInt((float) timespan.TotalSeconds);
        }

        private long Miliseconds(TimeSpan timespan)
        {
            return Mathf.RoundToInt((float) timespan.TotalMilliseconds);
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

        public IObservable<Unit> PlayExtraTime()
        {
            animator.enabled = true;
            animator.SetTrigger("extra");

            // Expects the animator's controller to carry an ObservableStateMachineTrigger
            // behaviour.
            var stateMachineTrigger = animator.GetBehaviour<ObservableStateMachineTrigger>();

            // Emits once, on the first state update whose normalized time passes 0.2, and then
            // completes.
            return stateMachineTrigger.OnStateUpdateAsObservable()
                .First((info => info.StateInfo.normalizedTime > .2f)).AsUnitObservable();
        }

        public void Clear()
        {
            Text.text = "...";
            Fill.fillAmount = 0;
        }

        private TimeSpan ElapsedTime()
        {
            return GetNow() - startTime;
        }

        private DateTime GetNow()
        {
            // UtcNow is wall-clock time, so the countdown ignores Time.timeScale and keeps running
            // while the game is slowed or paused that way.
            return DateTime.UtcNow;
        }
    }
}
