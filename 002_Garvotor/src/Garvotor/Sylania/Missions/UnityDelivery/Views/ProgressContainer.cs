/*
 * Shows a task's progress both as current/total text and as a slider whose range is the task
 * total.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Missions.UnityDelivery.Views
{
    public class ProgressContainer : MonoBehaviour
    {
        [SerializeField] private Slider progressSlider;
        [SerializeField] private TextMeshProUGUI progressText;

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
            // For 3 of 10 this writes 3/10 and sets the slider range to 10 with value 3.
            progressText.text = $"{current}/{total}";
            // The maximum is set before the value so the value is not clamped to an older, smaller
            // maximum.
            progressSlider.maxValue = total;
            progressSlider.value = current;
        }
    }
}
