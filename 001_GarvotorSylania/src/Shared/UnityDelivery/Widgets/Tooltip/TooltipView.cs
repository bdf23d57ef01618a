using UnityEngine;

namespace Garvotor.Sylania.Shared.UnityDelivery.Widgets.Tooltip
{
    /// <summary>
    /// The one tooltip of the game's canvas: hidden until a screen asks for it.
    /// </summary>
    public class TooltipView : MonoBehaviour
    {
        private void Awake()
        {
            gameObject.SetActive(false);
        }
    }
}
