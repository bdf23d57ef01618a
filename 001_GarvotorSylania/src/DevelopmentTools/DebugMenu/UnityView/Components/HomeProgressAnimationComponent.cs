/*
 * Toggles the debug switch for the home progress animation, using the same pattern as the
 * correct-answer button. Awake adds the click listener once, and OnEnable reloads the stored value
 * and recolours the button.
 */
using Garvotor.Sylania.Shared.Core.Factories;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.DevelopmentTools.DebugMenu.UnityView.Components
{
    public class HomeProgressAnimationComponent : MonoBehaviour
    {
        [SerializeField] private Button toggleButton;
        [SerializeField] private bool isActive;
        
        private readonly Color selectedColor = new Color(0.12f, 0.73f, 0.38f);
        private readonly Color notSelectedColor = new Color(0.93f, 0.24f, 0.21f);

        private void Awake()
        {
            toggleButton.onClick.AddListener(OnToggle);
        }

        private void OnEnable()
        {
            // The stored switch defaults to on when it was never set, so the button starts in
            // selectedColor even though the serialized isActive starts false.
            isActive = InfrastructureFactory.DebugToggles().ShouldShowHomeProgressAnimation();
            ToggleButtonColor();
        }

        private void OnToggle()
        {
            // The flipped value is stored at once, so it persists across sessions and later
            // OnEnable calls.
            isActive = !isActive;
            InfrastructureFactory.DebugToggles().ToggleHomeProgressAnimationComponent(isActive);
            ToggleButtonColor();
        }
        
        private void ToggleButtonColor()
        {
            toggleButton.gameObject.GetComponent<Image>().color = isActive ? selectedColor : notSelectedColor;
        }
    }
}
