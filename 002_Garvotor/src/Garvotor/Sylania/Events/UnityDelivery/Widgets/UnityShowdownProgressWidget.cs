/*
 * Shows showdown progress as an "index/size" label, a slider and an open or closed chest.
 * SetProgress sets the label and slider at once. DoUpdateFeedback tweens the slider and then sets
 * both to their final values.
 */
using Garvotor.Utilities;
using Garvotor.Utilities.Rx;
using System;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Events.UnityDelivery.Widgets
{
    public class UnityShowdownProgressWidget : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI progressLabel;
        [SerializeField] private Slider progressSlider;
        [SerializeField] private GameObject closedChest;
        [SerializeField] private GameObject openChest;

        public void SetProgress(int challengeIndex, int showdownSize) {
            // For example, challenge 3 of 10 gives 0.3.
            var currentProgress = (float) challengeIndex / showdownSize;
            
            SetProgressLabel(challengeIndex, showdownSize);
            SetSliderValue(currentProgress);
        }

        public IObservable<Unit> DoUpdateFeedback(int updatedIndex, int showdownSize) {
            var showdownProgress = (float) updatedIndex / showdownSize;
            
            // Tweens from the slider's current value to the target over 0.3, applying each step.
            // Last waits for the end, and then SetProgress sets the exact value and updates the
            // label, which changes only when the tween finishes.
            return RxTween.Make(progressSlider.value, showdownProgress, 0.3f, Easings.CubicInOut)
                .Do(SetSliderValue)
                .Last()
                .DoOnCompleted(() => {
                    SetProgress(updatedIndex, showdownSize);
                })
                .AsUnitObservable();
        }

        public void SetChestStatus(bool hasBeenCompleted)
        {
            // Exactly one of the two chest objects is active at a time.
            openChest.SetActive(hasBeenCompleted);
            closedChest.SetActive(!hasBeenCompleted);
        }
        
        private void SetProgressLabel(int challengeIndex, int showdownSize)
        {
            progressLabel.text = $"{challengeIndex}/{showdownSize}";
        }

        private void SetSliderValue(float currentProgress)
        {
            progressSlider.value = currentProgress;
        }
    }
}
