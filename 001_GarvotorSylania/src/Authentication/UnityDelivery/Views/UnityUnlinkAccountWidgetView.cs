/*
 * Unity component behind the unlink widget: clicks on the serialized Facebook unlink button raise
 * OnUnlink, and Show/Hide toggle the whole GameObject.
 */
using System;
using Garvotor.Sylania.Authentication.Presentation;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Authentication.UnityDelivery.Views
{
    public class UnityUnlinkAccountWidgetView : MonoBehaviour, UnlinkAccountWidgetView
    {
        [SerializeField]
#pragma warning disable 0649
        private Button facebookUnlinkButton;
#pragma warning restore 0649
        public event Action OnUnlink;

        private void Awake()
        {
            // OnUnlink is invoked with no null check, so a handler must be attached before the
            // button is clicked.
            facebookUnlinkButton.onClick.AddListener(() => { OnUnlink(); });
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
