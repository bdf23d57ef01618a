/*
 * Gives a UI control press feedback: on pointer down it shrinks to scalePercent of its current
 * scale, and on pointer up it tweens back to the scale saved at press time. Subclasses decide
 * through IsPressable whether a press may start, and they call the protected PlaySound and Vibrate
 * from their own click hooks. Every tween subscription goes into one shared disposer, which is
 * emptied on pointer up and on destroy. isTweening is true while a tween subscription is live, and
 * both subclasses check it so a press during a running tween does not shrink again.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UniRx;
using System;
using Garvotor.Sylania.DevelopmentTools;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Utils.Vibration;
using Garvotor.Sylania.UnityDelivery.Widgets;
using Garvotor.Utilities;
using Garvotor.Utilities.Rx;
using Functional.Maybe;

namespace Garvotor.Sylania.Shared.UnityDelivery
{
    public abstract class ClickFeedback : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        [SerializeField] private SoundOptions sound = SoundOptions.Default;
        [CanBeNull] [SerializeField] private AudioClip soundClip;
        
        [SerializeField] private bool vibrationEnable;
        
        [SerializeField] private bool scaleEnable = true;
        [SerializeField] private int scalePercent = 95;
        [SerializeField] private int scaleDuration = 150;

        /// <summary>
        /// Collects the subscriptions of the running scale tweens so StopTween and OnDestroy can
        /// end them together.
        /// </summary>
        private readonly Disposer tweenSubscriptions = Disposer.Create();
        
        /// <summary>
        /// Set when a tween subscription starts and cleared when it ends; subclasses read it in
        /// IsPressable.
        /// </summary>
        protected bool isTweening = false;
        private Vector3 idleScale;
        /// <summary>
        /// Set only when a press actually starts a shrink, so a pointer up without a matching
        /// shrink does nothing.
        /// </summary>
        private bool isPressed;

        protected abstract bool IsPressable();

        /// <summary>
        /// Shrinks, waits scaleDuration milliseconds, then tweens toward idleScale, all under one
        /// subscription added to the shared disposer.
        /// </summary>
        public void PlayCompleteTransformFeedback()
        {
            TweenToFinalScale()
                .Delay(TimeSpan.FromMilliseconds(scaleDuration))
                .SelectMany(Tween(idleScale))
                .Subscribe()
                .AddTo(tweenSubscriptions);
        }

        protected void PlaySound()
        {
            // None plays nothing, Default plays the shared button click clip, and Custom plays
            // soundClip only when one is assigned.
            if(sound == SoundOptions.None){ return; }

            if(sound == SoundOptions.Default) {
                var defaultButtonSoundClip = UnityInfrastructureFactory.DefaultButtonClickSound();
                UnityInfrastructureFactory.SoundEffectsEmmiter().PlaySound(defaultButtonSoundClip);
                return;
            }

            if(sound == SoundOptions.Custom && soundClip != null) {
                UnityInfrastructureFactory.SoundEffectsEmmiter().PlaySound(soundClip);
            }
        }

        protected void Vibrate()
        {
            // Vibration depends only on vibrationEnable, like sound, so the restore tween started
            // on pointer up does not suppress it.
            if(!vibrationEnable) {
                return;
            }
            
            VibrationService.Vibrate(VibrationType.VIBRATION_SELECTION);
        }

        /// <summary>
        /// Restores the serialized defaults, with vibration switched on.
        /// </summary>
        public void Reset()
        {
            sound = SoundOptions.Default;
            soundClip = null;
            vibrationEnable = true;
            scaleEnable = true;
            scalePercent = 95;
            scaleDuration = 150;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // Nothing restores the scale here; OnPointerUp does that.
            TweenToFinalScale()
                .Subscribe()
                .AddTo(tweenSubscriptions);
        }

        private UniRx.IObservable<Unit> TweenToFinalScale()
        {
            // A scalePercent of exactly 100 would not change the size, so it is handled the same
            // as a disabled scale and gives an observable that only emits once.
            var isPressableComponent = scaleEnable && scalePercent != 100 && IsPressable();

            if (isPressableComponent == false)
            {
                return Observable.ReturnUnit();
            }

            // The scale at press time is saved so OnPointerUp can return to it.
            idleScale = transform.localScale;
            isPressed = true;

            var finalScale = GetToScale();
            
            return Tween(finalScale);
        }

        private Vector3 GetToScale()
        {
            // Example: scalePercent 95 gives a factor of 0.95, so a local scale of (1, 1, 1)
            // shrinks to (0.95, 0.95, 0.95).
            var scaleReductionFactor = scalePercent / 100f;
            var toScale = transform.localScale * scaleReductionFactor;
            return toScale;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            // Pointer up after a press that did not shrink, or a second pointer up, returns here.
            if (isPressed == false)
            {
                return;
            }
            
            isPressed = false;

            // The shrink tween is ended first so it does not keep writing localScale while the
            // restore tween runs.
            StopTween();
            Tween(idleScale).Subscribe().AddTo(tweenSubscriptions);
        }

        private void StopTween()
        {
            tweenSubscriptions.Dispose();
        }

        private UniRx.IObservable<Unit> Tween(Vector3 finalScale)
        {
            var originScale = transform.localScale;
            // Milliseconds to seconds: the default 150 gives 0.15 s.
            float durationSeconds = scaleDuration / 1000.0f;

            return RxTween.Make(originScale, finalScale, durationSeconds, Easings.CubicOut)
                .TakeWhile(_ => transform != null)
                .DoOnSubscribe(() => { isTweening = true; })
                .Finally(() => { isTweening = false; })
                .Do(UpdateScale)
                .AsUnitObservable();
        }

        private void UpdateScale(Vector3 scale)
        {
            scale.ToMaybe().Do(newScale =>
            {
                transform.ToMaybe().Do(componentTransform => 
                    componentTransform.localScale = newScale);
            });
        }

        /// <summary>
        /// Ends any running tween so none keeps updating this object after it is destroyed.
        /// </summary>
        private void OnDestroy()
        {
            StopTween();
        }
    }
}
