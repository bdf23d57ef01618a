/*
 * Toggles the debug "show correct answer" switch from a button, colouring it with selectedColor
 * when on and notSelectedColor when off. The listener is added once in Awake. OnEnable reloads the
 * stored value each time the object becomes active, so the stored setting replaces the serialized
 * isActive default.
 */
using Garvotor.Sylania.Shared.Core.Factories;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.DevelopmentTools.DebugMenu.UnityView.Components
{
    public class CorrectAnswerComponent : MonoBehaviour
    {
        [SerializeField] private Button toggleButton;
        [SerializeField] private bool isActive = true;
        
        private readonly Color selectedColor = new Color(0.12f, 0.73f, 0.38f);
        private readonly Color notSelectedColor = new Color(0.93f, 0.24f, 0.21f);

        private void Awake()
        {
            toggleButton.onClick.AddListener(OnToggle);
        }

        private void OnEnable()
        {
            isActive = InfrastructureFactory.DebugToggles().ShouldShowCorrectAnswer();
            ToggleButtonColor();
        }

        private void OnToggle()
        {
            // Flips the local state and stores it at once, keeping PlayerPrefs and the button
            // colour in step.
            isActive = !isActive;
            InfrastructureFactory.DebugToggles().ToggleCorrectAnswer(isActive);
            ToggleButtonColor();
        }
        
        private void ToggleButtonColor()
        {
            toggleButton.gameObject.GetComponent<Image>().color = isActive ? selectedColor : notSelectedColor;
        }
    }
}
