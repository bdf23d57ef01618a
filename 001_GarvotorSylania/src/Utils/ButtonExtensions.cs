/*
 * Simulates a click by running a Unity UI button's onClick listeners, but only when the button
 * could really be clicked.
 */
using UnityEngine.UI;

namespace Garvotor.Sylania.Utils
{
    public static class ButtonExtensions
    {
        public static void SimulateClick(this Button button)
        {
            if (button.IsEnable())
                button.onClick.Invoke();
        }

        public static bool IsEnable(this Button button)
        {
            // Handles null, so SimulateClick on a null button does nothing. All four checks must
            // pass.
            return button != null && button.gameObject.activeInHierarchy && button.enabled && button.interactable;
        }
    }
}
