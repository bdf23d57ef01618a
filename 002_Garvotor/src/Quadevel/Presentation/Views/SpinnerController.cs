/*
 * Shows a loading spinner, optionally with a screen-blocking overlay, and hides it after a short
 * delay. A Show or ShowAndBlockScreen call made before Awake is stored in onAwakeAction and
 * repeated once Awake runs. Hide only starts a 0.1 second countdown, and Update finishes it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Quadevel.Presentation.Views
{
    public class SpinnerController : MonoBehaviour
    {
        public GameObject Container;
        public GameObject BlockScreen;

        float hideTime;

        bool initilized = false;
        Action onAwakeAction;

        private void Awake()
        {
            initilized = true;
            ExecuteAwakeActionIfNeeded();
        }

        void ExecuteAwakeActionIfNeeded()
        {
            if (onAwakeAction == null)
                return;

            onAwakeAction();
            onAwakeAction = null;
        }


        public void ShowAndBlockScreen()
        {
            // Only one deferred call is kept, so the last Show or ShowAndBlockScreen before Awake
            // wins. The method still carries on now as well.
            if (!initilized)
                onAwakeAction = ShowAndBlockScreen;
            
            BlockScreen.SetActive(true);
            Container.SetActive(true);
            // Moving to the last sibling draws the spinner above the other UI under the same
            // parent.
            transform.SetAsLastSibling();
        }

        public Color BlockScreenColor { 
            
            set { BlockScreen.GetComponent<Image> ().color = value; }
        }

        public void Show()
        {
            if (!initilized)
                onAwakeAction = Show;
            
            BlockScreen.SetActive(false);
            Container.SetActive(true);
            transform.SetAsLastSibling();
        }

        public bool IsShown() {
            return Container != null && Container.activeSelf;
        }

        public void Hide()
        {
            hideTime = 0.1f;
        }

        private void Update()
        {
            if (hideTime > 0)
            {
                hideTime -= Time.deltaTime;
                // At 60 frames per second, about six frames pass before the container is
                // deactivated and sent to the back.
                if (hideTime <= 0 )
                {
                    Container.SetActive(false);
                    transform.SetAsFirstSibling();
                    hideTime = 0;
                }
            }
        }
    }

}
