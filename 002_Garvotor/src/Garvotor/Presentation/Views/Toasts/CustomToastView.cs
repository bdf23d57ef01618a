/*
 * Shows the toast's text and destroys its game object once the given time has passed. Hide may
 * also run earlier; OnDestroy then disposes the timer so that it cannot fire on the destroyed
 * object.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Presentation.Views.Toasts
{
    /// <summary>
    /// The toast prefab's view: shows its message for a while, then removes itself.
    /// </summary>
    public class CustomToastView : MonoBehaviour
    {
        [SerializeField] private Text message;
        private IDisposable hideTimer;

        public string StyleId { get; private set; }

        /// <summary>
        /// Sets the text before Show so that the toast appears with it; StyleId records which style
        /// the toast was made for.
        /// </summary>
        public void Init(string styleId, string text)
        {
            StyleId = styleId;
            message.text = text;
        }

        public void Show(TimeSpan dueTime)
        {
            gameObject.SetActive(true);
            hideTimer = Observable.Timer(dueTime).Subscribe(_ => Hide());
        }

        public void Hide()
        {
            Destroy(gameObject);
        }

        private void OnDestroy()
        {
            if (hideTimer != null)
            {
                hideTimer.Dispose();
            }
        }
    }
}
