/*
 * Exposes a button's clicks as an observable and sets the Animator's "Active" bool to mark the tab
 * as selected or not.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace ViewNavigator.Domain
{
    public class TabBarButton : MonoBehaviour
    {
        public GameObject Badge;

        public Text BadgeText;
        public Button DockNavButton;
        public Animator Animator;

        public IObservable<Unit> OnClick()
        {
            // TabBar subscribes to this stream each time it appears.
            return DockNavButton.OnClickAsObservable();
        }

        public void Activate()
        {
            Animator.SetBool("Active", true);
        }

        public void Deactivate()
        {
            Animator.SetBool("Active", false);
        }
    }
}
