using Garvotor.Sylania.Progress.Infrastructure;
using Garvotor.Sylania.Progress.UnityDelivery.Widget;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Progress.UnityDelivery.Modals
{
    /// <summary>
    /// Popup with the big picture of one collection character; a character not reached yet is
    /// shown dimmed. Closed by its close button.
    /// </summary>
    public class ProgressCharacterModal : MonoBehaviour
    {
        [SerializeField] private RawImage characterImage;
        [SerializeField] private Button closeButton;

        private ImageProvider imageProvider;

        public void Setup(ImageProvider imageProvider)
        {
            this.imageProvider = imageProvider;
        }

        public IObservable<Unit> ShowCharacterDetail(int level, bool isActive)
        {
            imageProvider.GetBigTexture(level).SetImage(new VoidProgressImageView(characterImage));
            characterImage.color = isActive ? Color.white : Color.gray;
            gameObject.SetActive(true);
            return Observable.ReturnUnit();
        }

        public IObservable<Unit> WaitToClose()
        {
            return closeButton.OnClickAsObservable().First().Do(_ => gameObject.SetActive(false));
        }
    }
}
