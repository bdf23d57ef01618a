/*
 * Shows a single button that raises OnLink to request linking a Facebook account, while Show and
 * Hide switch the widget's game object on and off.
 */
using System;
using Garvotor.Sylania.Authentication.Presentation;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Authentication.UnityDelivery.Views
{
    public class UnityLinkAccountWidget : MonoBehaviour, LinkAccountWidgetView
    {
        [SerializeField] private Button fbButton;

        public event Action OnLink;

        private void Awake()
        {
            fbButton.onClick.AddListener(() => OnLink());
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }
    }
}
