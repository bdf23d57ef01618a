/*
 * Displays a question either as plain text or as an image with a caption, and writes each
 * statement to both a uGUI Text and a TextMeshPro field. Image bytes are decoded into a texture,
 * which is fitted inside the image's original rect size with its aspect ratio kept. The widget
 * owns that texture and destroys it when it is replaced or when the object is disabled. Report
 * buttons are hidden on enable, shown by ShowQuestionReport, and raise OnReport when clicked.
 * PlayFlip triggers a flip animation and signals after a fixed delay.
 */
using System;
using System.Linq;
using Garvotor.Sylania.QuestionDisplay.Infrastructure.Providers;
using Garvotor.Sylania.QuestionDisplay.Presentation.Widgets;
using Garvotor.Sylania.Shared.Core;
using Functional.Maybe;
using ItemRequests.Core.Utils;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Object = UnityEngine.Object;

namespace Garvotor.Sylania.QuestionDisplay.UnityDelivery.Widgets
{
    public class UnityQuestionWidget : MonoBehaviour, QuestionWidget
    {
        public event Action OnShow;
        public event Action OnHide;
        public event Action OnReport;

        [SerializeField] private Animator questionAnimator;
        [SerializeField] private global::TMPro.TextMeshProUGUI oldStatement;
        [SerializeField] private Text statement;
        [SerializeField] private RawImage image;
        [SerializeField] private global::TMPro.TextMeshProUGUI oldImageText;
        [SerializeField] private GameObject imageContainer;
        [SerializeField] private Text imageText;
        [SerializeField] private Button[] reportButtons;

        /// <summary>
        /// Rect size captured in Awake; every loaded image is scaled to fit inside this box.
        /// </summary>
        private Vector2 originalImageSize;

        /// <summary>
        /// Texture created by this widget. It is kept so it can be destroyed when replaced or
        /// cleared, because textures made with new are not freed with the component.
        /// </summary>
        private Texture2D loadedTexture;

        private void Awake()
        {
            originalImageSize = image.rectTransform.sizeDelta;
            reportButtons.ForEach(button => button.onClick.AddListener(() => OnReport()));
            PresenterProvider.For(this);
        }

        private void OnEnable()
        {
            // Report buttons start hidden each time the widget is shown.
            ToggleQuestionReport(false);
            OnShow();
        }

        private void OnDisable()
        {
            ClearImage();
            OnHide();
        }

        public void SetQuestion(string questionStatement)
        {
            imageContainer.SetActive(false);
            statement.text = questionStatement;
            oldStatement.text = questionStatement;
        }

        public void SetImageQuestion(Maybe<byte[]> imageData, string questionStatement)
        {
            imageData.Do(data =>
            {
                var texture = new Texture2D(2, 2);
                // LoadImage replaces the 2x2 placeholder size with the size of the decoded image.
                texture.LoadImage(data);
                SetImageTexture(texture);
                // The new texture is assigned before the old one is destroyed, so the RawImage
                // never points at a destroyed texture. If imageData is empty, the previous image
                // stays on screen.
                if (loadedTexture != null) Object.Destroy(loadedTexture);
                loadedTexture = texture;
            });

            imageContainer.SetActive(true);
            imageText.text = questionStatement;
            oldImageText.text = questionStatement;
        }

        public void ShowQuestionReport()
        {
            ToggleQuestionReport(true);
        }

        private void ToggleQuestionReport(bool toggle)
        {
            reportButtons.ForEach(button => button.gameObject.SetActive(toggle));
        }

        private void SetImageTexture(Texture2D texture)
        {
            image.texture = texture;
            // SetNativeSize makes sizeDelta equal to the texture's pixel size, which the scaling
            // below starts from.
            image.SetNativeSize();

            var imageRect = image.rectTransform.sizeDelta;

            var widthScale = originalImageSize.x / imageRect.x;
            var heightScale = originalImageSize.y / imageRect.y;

            // The smaller ratio keeps the whole image inside the box. Example: box 400x300,
            // texture 800x400 gives ratios 0.5 and 0.75, so 0.5 is used and the result is 400x200.
            // A 200x100 texture is scaled up by 2 in the same way.
            var scale = Math.Min(widthScale, heightScale);

            image.rectTransform.sizeDelta = new Vector2(imageRect.x * scale, imageRect.y * scale);
        }

        private void ClearImage()
        {
            imageContainer.SetActive(false);
            image.texture = null;
            if (loadedTexture != null) Object.Destroy(loadedTexture);
            loadedTexture = null;
            imageText.text = string.Empty;
            oldImageText.text = string.Empty;
        }

        public IObservable<Unit> PlayFlip()
        {
            // The trigger fires when the caller subscribes, and the Unit arrives 0.37 s after
            // that.
            return Observable.ReturnUnit()
                .Do(_ => questionAnimator.SetTrigger("skip"))
                .Delay(TimeSpan.FromSeconds(0.37f));
        }
    }
}
