/*
 * Shows progress toward a goal as a slider plus localized text. On Awake the widget hands itself
 * to StreaksModePresenterProvider, and enabling or disabling it raises OnShow or OnHide.
 * SetProgressValue writes both numbers into the text and tweens the slider from its current value
 * to current/goal over half a second with a cubic ease-out.
 */
using System;
using Garvotor.Sylania.StreaksMode.Infrastructure.Provider;
using Garvotor.Sylania.StreaksMode.Presentation.Widgets;
using Garvotor.UnityTranslationClient;
using Garvotor.Utilities;
using Garvotor.Utilities.Rx;

using Functional.Maybe;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using MaybeSideEffects = Functional.Maybe.MaybeSideEffects;
using MaybeConvertions = Functional.Maybe.MaybeConvertions;

namespace Garvotor.Sylania.StreaksMode.UnityDelivery.Widgets
{
    public class UnityProgressHeaderWidget : MonoBehaviour, ProgressHeaderWidget
    {
        [SerializeField] private Slider slider;
        [SerializeField] private ParameterizedLocalizedTextMeshPro text;
        /// <summary>
        /// Holds the running tween. A new SetProgressValue or OnDisable disposes it, so two tweens
        /// never drive slider.value at once.
        /// </summary>
        private Maybe<IDisposable> sliderSubscription = Maybe<IDisposable>.Nothing;
        
        public event Action OnShow;
        public event Action OnHide;

        private void Awake()
        {
            StreaksModePresenterProvider.For(this);
        }

        private void OnEnable()
        {
            OnShow();
        }

        private void OnDisable()
        {
            MaybeSideEffects.Do(sliderSubscription, (IDisposable sub) => { sub.Dispose(); });
            OnHide();
        }

        public void SetProgressValue(int current, int goal)
        {
            text.RefreshByPosition(current, goal);
            MaybeSideEffects.Do(sliderSubscription, (IDisposable sub) => { sub.Dispose(); });
            // The division is done in float: current 3 and goal 5 give 0.6, while goal 0 gives
            // Infinity or NaN.
            sliderSubscription = RxTween
                .Make(slider.value, (float) current/(float) goal, 0.5f, Easings.CubicOut)
                .Subscribe((val) =>
                {
                    slider.value = val;
                })
                .ToMaybe();
        }
    }
}
