/*
 * Shows a task's progress as "current/total" text and as a slider.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Missions.UnityDelivery.Views
{
    public class ProgressContainer : MonoBehaviour
    {
        [SerializeField]
        private Slider progressSlider = null;

        [SerializeField]
        private TextMeshProUGUI progressText = null;

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void SetProgress(int current, int total)
        {
            progressText.text = $"{current}/{total}";
            // The maximum is set before the value because Unity's Slider clamps the value to its
            // range. For 7/10 with an old maximum of 5, setting the value first would store 5.
            progressSlider.maxValue = total;
            progressSlider.value = current;
        }
    }
}
