/*
 * Shows one banner card: Show fills the date and remote image, toggles the video marker, and
 * stores the tap callback that the button, wired in Awake, invokes.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.NewsFeed.UnityDelivery
{
    internal class BannerCardView : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI date;
        [SerializeField] private RemoteImage image;
        [SerializeField] private Button clickArea;
        [SerializeField] private GameObject isVideoCardImage;

        private Action onClick;

        private void Awake()
        {
            clickArea.onClick.AddListener(OnClick);
        }

        public void Show(string imageUrl, DateTime creationDate, Action onClickCallback, bool isVideoCardImage, bool hasDeepLink)
        {
            onClick = onClickCallback;            
            date.text = creationDate.ToShortDateString();
            image.DownloadAndShow(imageUrl);
            this.isVideoCardImage.SetActive(isVideoCardImage);
            // The button only reacts when the card has a link; before Show runs, a tap invokes
            // nothing because onClick is null.
            clickArea.interactable = hasDeepLink;
        }

        private void OnClick()
        {
            onClick?.Invoke();
        }
    }
}
