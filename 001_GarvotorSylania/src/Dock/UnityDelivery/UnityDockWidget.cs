/*
 * A Unity component that shows a dock of tab buttons, one per location, and reports taps on them.
 * Awake hides the dock and indexes the serialized tabs by location, wiring each button's click to
 * raise OnNavigate with its location. Show then drives each button's animator, so the current tab
 * animates in, the previous tab animates out, and the rest rest unselected. The badge setters pass
 * counts to the badge on a location's button, and OnBack relays a back action to OnBackAction.
 */
using Garvotor.Collections;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Garvotor.Sylania.Dock.Presentation;
using Garvotor.Sylania.Utils;
using Functional.Maybe;
using static Functional.Maybe.MaybeLinq;
namespace Garvotor.Sylania.Dock.UnityDelivery
{
    public class UnityDockWidget : MonoBehaviour, DockWidget, BackAble
    {
        private enum ButtonState
        {
            Selected, Unselected, Previous
        }

        [Serializable]
        public struct DockButton
        {
            public DockLocation location;
            public Button button;
            public Animator animator;
            public Badge badge;
        }

        /// <summary>
        /// Values written to the animator's "DockButtonState" integer: 0 is the resting unselected
        /// state, while 1 and 2 are the transitions into and out of selection.
        /// </summary>
        private const int AnimatorStateUnselected = 0;
        private const int AnimatorStateMakeSelected = 1;
        private const int AnimatorStateMakeUnselected = 2;

        [SerializeField]
        private DockButton[] tabs;

        private readonly Map<DockLocation, DockButton> buttonsByLocation = Map.Of<DockLocation, DockButton>();

        public event Action<DockLocation> OnNavigate;

        public event Action OnBackAction;

        void Awake()
        {
            // The dock starts hidden and only appears once Show is called.
            gameObject.SetActive(false);
            InitializeButtons();
        }

        private void InitializeButtons()
        {
            tabs.ToList().ForEach(dockButton =>
            {
                buttonsByLocation.Put(dockButton.location, dockButton);
                // The lambda captures this iteration's dockButton, so each button reports its own
                // location.
                dockButton.button.onClick.AddListener(() =>
                {
                    OnNavigate(dockButton.location);
                });
            });
        }

        public void Show(DockLocation locationToShow, Maybe<DockLocation> previousLocation)
        {
            gameObject.SetActive(true);

            foreach (var location in buttonsByLocation.Keys())
            {
                // Selected is checked first, so if the current and previous locations match, that
                // button animates in. An empty previousLocation gives false, so no button is
                // marked Previous.
                var state = ButtonState.Unselected;
                if (locationToShow == location)
                {
                    state = ButtonState.Selected;
                } 
                else if (previousLocation.Select((prev) => prev == location).OrElse(false))
                {
                    state = ButtonState.Previous;
                }
                SetButtonState(location, state);
            }
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void SetShopBadge(int count)
        {
            SetBadge(DockLocation.Shop, count);
        }

        public void SetGamesBadge(int count, bool alreadySeen)
        {
            SetBadge(DockLocation.Games, count, alreadySeen);
        }

        public void SetTeamsBadge(int count)
        {
            SetBadge(DockLocation.Teams, count);
        }

        private void SetBadge(DockLocation dockLocation, int count, bool alreadySeen = false)
        {
            // Locations with no configured tab, or tabs with no badge, are skipped.
            if (!buttonsByLocation.ContainsKey(dockLocation))
            {
                return;
            }
            var badge = buttonsByLocation[dockLocation].badge;
            if (badge == null)
            {
                return;
            }
            // A zero count hides the badge even when alreadySeen is true. Only the games badge
            // passes alreadySeen; shop and teams counts always show as unseen.
            if (count == 0)
            {
                badge.Hide();
            } else if (alreadySeen)
            {
                badge.ShowAsSeen(count);
            } else
            {
                badge.ShowAsUnseen(count);
            }
        }

        public virtual void ToggleButtonVisible(DockLocation button, bool visible)
        {
            // This toggles the button's whole GameObject, not just its interactability.
            buttonsByLocation[button].button.gameObject.SetActive(visible);
        }

        private void SetButtonState(DockLocation location, ButtonState state)
        {
            var dockButton = buttonsByLocation[location]; 
            switch (state)
            {
                case ButtonState.Selected:
                    dockButton.animator.SetInteger("DockButtonState", AnimatorStateMakeSelected);
                    break;
                case ButtonState.Previous:
                    // The previous tab gets the make-unselected transition rather than jumping to
                    // rest, so its deselection is animated.
                    dockButton.animator.SetInteger("DockButtonState", AnimatorStateMakeUnselected);
                    break;
                case ButtonState.Unselected:
                    dockButton.animator.SetInteger("DockButtonState", AnimatorStateUnselected);
                    break;
            }
        }

        public void OnBack()
        {
            OnBackAction();
        }
    }
}
