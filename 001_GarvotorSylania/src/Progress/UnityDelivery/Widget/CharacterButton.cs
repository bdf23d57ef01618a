/*
 * Wraps one button and its picture. A click is passed on through OnClick, which
 * CharacterButtonGroup listens to. SetTexture binds a progress texture to the picture, and the
 * enabled state is kept as a flag and shown by tinting the picture gray.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Progress.UnityDelivery.Widget
{
    /// <summary>
    /// One character of the progress widget: its small picture and the button that selects it; a
    /// character not reached yet is disabled.
    /// </summary>
    public class CharacterButton : MonoBehaviour
    {
        [SerializeField] private Button button;
        [SerializeField] private RawImage image;
        [SerializeField] private GameObject selectedMark;

        private IProgressTexture texture;
        private bool isEnabled;

        /// <summary>
        /// Starts with an empty handler, so a click with no subscriber does not throw a null
        /// reference.
        /// </summary>
        public event Action OnClick = () => { };

        private void Awake()
        {
            // The lambda reads OnClick at click time, so handlers added after Awake are still
            // called.
            button.onClick.AddListener(() => OnClick());
        }

        public void SetTexture(IProgressTexture progressTexture)
        {
            // Detaches the old texture from this picture first, so a late texture it receives
            // cannot overwrite the new one.
            if (texture != null) texture.FreeImage();
            texture = progressTexture;
            // An AsyncProgressTexture that has already loaded shows at once; otherwise it shows
            // when its texture arrives.
            texture.SetImage(new VoidProgressImageView(image));
        }

        public bool IsEnabled()
        {
            return isEnabled;
        }

        public void SetEnabled(bool enabled)
        {
            isEnabled = enabled;
            image.color = enabled ? Color.white : Color.gray;
        }

        public void SetSelected(bool selected)
        {
            selectedMark.SetActive(selected);
        }
    }
}
