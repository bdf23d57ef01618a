/*
 * Shows one classic card. Show fills the title, the message, the date in the current culture's
 * short format and the remote image, toggles the video marker and stores the tap callback that the
 * button invokes.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.NewsFeed.UnityDelivery
{
    internal class ClassicCardView : MonoBehaviour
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
            // hasDeepLink gates interaction; with it false, or before Show stores a callback, a
            // tap has no effect.
            clickArea.interactable = hasDeepLink;
        }

        private void OnClick()
        {
            onClick?.Invoke();
        }
    }
}
