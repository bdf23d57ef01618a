/*
 * Shows one captioned image card. Show writes the title, message and short date, starts the remote
 * image download, toggles the video marker and keeps the tap callback, which the button wired in
 * Awake invokes.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.NewsFeed.UnityDelivery
{
    public class CaptionedImageCardView : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI title;
        [SerializeField] private TextMeshProUGUI message;
        [SerializeField] private TextMeshProUGUI date;
        [SerializeField] private RemoteImage image;
        [SerializeField] private Button clickArea;
        [SerializeField] private GameObject isVideoCardImage;

        private Action onClick;

        private void Awake()
        {
            clickArea.onClick.AddListener(OnClick);
        }

        public void Show(string title, string message, string imageUrl, DateTime creationDate, Action onClickCallback, bool isVideoCardImage, bool hasDeepLink)
        {
            this.title.text = title;
            this.message.text = message;
            onClick = onClickCallback;            
            date.text = creationDate.ToShortDateString();
            image.DownloadAndShow(imageUrl);
            this.isVideoCardImage.SetActive(isVideoCardImage);
            // Taps only reach the callback when the card has a link, since the button is otherwise
            // not interactable; a tap before Show does nothing.
            clickArea.interactable = hasDeepLink;
        }

        private void OnClick()
        {
            onClick?.Invoke();
        }
    }
}
