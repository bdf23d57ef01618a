/*
 * Unity component for one emblem slot in the picker grid, holding its image and toggle.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Almenix.Presentation.Clans.Emblems
{
    public class EmblemItemController : MonoBehaviour
    {
        public Image Icon;
        public Toggle Button;

        public void SetSprite(Sprite sprite)
        {
            Icon.sprite = sprite;
        }
    }
}
