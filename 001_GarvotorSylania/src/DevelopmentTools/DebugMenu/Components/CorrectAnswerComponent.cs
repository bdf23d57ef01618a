/*
 * Binds a debug toggle to the stored show-correct-answer flag: a change is written to DebugStorage
 * and read back, and OnEnable resyncs the toggle with storage each time the component becomes
 * enabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.DevelopmentTools.DebugMenu.Components
{
    public class CorrectAnswerComponent : MonoBehaviour
    {
        [SerializeField]
        private Toggle correctAnswerToggle;

        private void Awake()
        { 
            correctAnswerToggle.onValueChanged.AddListener(OnToggle);
        }

        private void OnEnable()
        {
            RefreshToggle();
        }

        private void RefreshToggle()
        {
            correctAnswerToggle.isOn = DebugStorage.ShouldShowCorrectAnswer();
        }

        private void OnToggle(bool active)
        {
            DebugStorage.ToggleCorrectAnswer(active);
            RefreshToggle();
        }
    }
}
