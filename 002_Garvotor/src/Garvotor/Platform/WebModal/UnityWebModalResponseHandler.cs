/*
 * Component that waits for the app to lose focus and then regain it, as happens when a URL opens
 * outside the app. When focus returns, it runs the stored callback and destroys its own
 * GameObject.
 */
using System;
using UnityEngine;

namespace Garvotor.Platform.WebModal
{
    public class UnityWebModalResponseHandler: MonoBehaviour
    {
        private bool _openedFromUnityWebModal;
        private Action _callback;
        
        public void Initialize(Action callback)
        {
            _callback = callback;
        }

        private void OnApplicationFocus(bool hasFocus)
        {
            if (!hasFocus)
            {
                _openedFromUnityWebModal = true;
            }
            else
            {
                // A focus gain with no earlier loss is ignored, so the callback never fires before
                // the app has left the foreground.
                if (!_openedFromUnityWebModal)
                {
                    return;
                }
                
                OnWebModalViewClosed();
            }
        }

        public void OnWebModalViewClosed()
        {
            if (_callback != null)
            {
                _callback();
            }
            
            Destroy(gameObject);
        }
    }
}
