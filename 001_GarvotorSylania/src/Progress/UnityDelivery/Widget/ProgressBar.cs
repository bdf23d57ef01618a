/*
 * Drives a progress bar. It sets a slider's fill either at once or by a short tween, pulses the
 * bar's height in parallel, then writes the actual and max counts into a localized status text. It
 * also plays one of three crown effects, chosen at random. SetBarProgress and AnimateCrown return
 * observables that signal completion, so callers can chain them.
 */
using System;
using Garvotor.Sylania.DevelopmentTools;
using Garvotor.Sylania.Shared.UnityDelivery.VideoFx;
using Garvotor.UnityTranslationClient;
using Garvotor.Utilities;
using Garvotor.Utilities.Rx;
using Functional.Maybe;
using Functional.Maybe.MaybeExtensions;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using static TMPro.TMP_Text;

namespace Garvotor.Sylania.Progress.UnityDelivery.Widget
{
    internal class ProgressBar : MonoBehaviour
    {
        /// <summary>
        /// The fill tween lasts 0.2 s. The height pulse is split so that its rise takes a third of
        /// that time and its fall takes the rest.
        /// </summary>
        private const float BarAnimationLength = 0.2f;
        private const float BarAnimationInOutRelation = 3;
        private const float BarAnimationPulseScale = 0.6f;

        [SerializeField] private Slider progressBar;
        [CanBeNull, SerializeField] private TextMeshProUGUI nextLevel;
        [SerializeField] private AnimatorVfx crownsAnimation;
        [SerializeField] private ParameterizedLocalizedTextMeshPro status;

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void SetNextLevel(int level)
        {
            // The label is optional, so when it is not assigned this does nothing.
            nextLevel.ToMaybe().Do(label => label.text = level.ToString());
        }

        public IObservable<Unit> SetBarProgress(int actual, int max, bool animated)
        {
            // Starting from the slider's current value lets a new animation continue from wherever
            // the bar is now.
            var startPercent = progressBar.value;
            // The fill is a 0–1 fraction, e.g. 3 of 6 gives 0.5. A max of 0 gives Infinity, or NaN
            // when actual is also 0, rather than throwing.
            var finalPercent = actual / (float) max;

            if (!animated)
            {
                SetFill(finalPercent);
                SetStatus(actual, max);
                return Observable.ReturnUnit();
            }

            // The fill tween and the height pulse run together and both last 0.2 s. Last waits for
            // the merged stream to complete, so the status text updates only after both have
            // ended.
            return RxTween.Make(startPercent, finalPercent, BarAnimationLength, Easings.Linear)
                .Do(SetFill)
                .Merge(ScaleBarHeight().Do(SetProgressBarHeightScale))
                .Last()
                .Do(_ => SetStatus(actual, max))
                .AsUnitObservable();
        }

        private void SetFill(float value)
        {
            progressBar.value = value;
        }

        private void SetStatus(int actual, int max)
        {
            status.RefreshByPosition(actual.ToString(), max.ToString());
        }

        public IObservable<Unit> AnimateCrown()
        {
            var randomAnimation = PickRandomString("vfxShootingstarTrajectoryA", "vfxShootingstarTrajectoryB", "vfxShootingstarTrajectoryC");
            return crownsAnimation.Show(randomAnimation)
                .First()
                .AsUnitObservable();
        }

        private string PickRandomString(params string[] strings)
        {
            var randomIndex = UnityEngine.Random.Range(0, strings.Length);
            return strings[randomIndex];
        }

        private IObservable<float> ScaleBarHeight()
        {
            // With these constants the rise is 0.2/3 ≈ 0.067 s and the fall ≈ 0.133 s, so the
            // height scale goes 0.5 → 0.6 → 0.5.
            float tweenPerc = BarAnimationLength / BarAnimationInOutRelation;
            float pulseLength = BarAnimationLength - tweenPerc;

            return RxTween.Make(.5f, BarAnimationPulseScale, tweenPerc, Easings.SineOut).Concat(
                RxTween.Make(BarAnimationPulseScale, .5f, pulseLength, Easings.CubicOut));
        }

        private void SetProgressBarHeightScale(float heightScale)
        {
            // Only the Y scale changes; X and Z are kept.
            var progressBarTransform = progressBar.GetComponent<RectTransform>();
            progressBarTransform.localScale = new Vector3(progressBarTransform.localScale.x,
                heightScale, progressBarTransform.localScale.z);
        }
    }
}
