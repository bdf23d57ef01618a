/*
 * Debug toggle button that switches stubbed subscriptions on or off in the DebugToggles store and
 * colours the button to show the state.
 */
using Garvotor.Sylania.Shared.Core.Factories;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.DevelopmentTools.DebugMenu.UnityView.Components
{
    public class SubscriptionsValidationComponent : MonoBehaviour
    {
        [SerializeField]
        Button toggleButton;

        [SerializeField]
        bool isActive;

        readonly Color selectedColor = new Color(0.12f, 0.73f, 0.38f); //1EBA60
        readonly Color notSelectedColor = new Color(0.93f, 0.24f, 0.21f); //ED3C36
        
        private void Awake()
        {
            toggleButton.onClick.AddListener(OnToggle);
        }

        private void OnEnable()
        {
            // Reloaded from DebugToggles each time the object is enabled, overriding the
            // serialized isActive value, so the colour always matches the stored setting.
            isActive = InfrastructureFactory.DebugToggles().ShouldUseStubbedSubscriptions();
            ToggleButtonColor();
        }

        private void OnToggle()
        {
            // Flips the local flag, then writes that same value to the store, so local and stored
            // state stay equal.
            isActive = !isActive;
            InfrastructureFactory.DebugToggles().ToggleStubbedSubscriptions(isActive);
            ToggleButtonColor();
        }

        private void ToggleButtonColor()
        {
            toggleButton.gameObject.GetComponent<Image>().color = isActive ? selectedColor : notSelectedColor;
        }
    }
}
