/*
 * Base for emoji containers. FirstEmoji is a template Image, and CloneEmoji makes more images
 * beside it under the same parent, copying its scale and rect settings.
 */
using UnityEngine;
using UnityEngine.UI;
using Recyclers.Utils.Extensions;

namespace Recyclers.Infraestructure.Views
{
    public abstract class EmojisBaseController : MonoBehaviour
    {
        public Image FirstEmoji;
        
        protected Image CloneEmoji(int id)
        {
            var rectTransform = FirstEmoji.GetComponent<RectTransform>();
            
            var gameObject = new GameObject(FirstEmoji.name + id);
            gameObject.transform.SetParent(FirstEmoji.transform.parent);
            // Orders each clone after the template by its id, so sprites appear in list order.
            gameObject.transform.SetSiblingIndex(rectTransform.GetSiblingIndex() + id);

            var image = gameObject.AddComponent<Image>();
            // Clones ignore raycasts, so they don't intercept pointer input.
            image.raycastTarget = false;

            var newRectTransform = gameObject.GetComponent<RectTransform>();
            newRectTransform.localScale = FirstEmoji.transform.localScale;
            rectTransform.Clone(newRectTransform);
            return image;
        }
    }
}
