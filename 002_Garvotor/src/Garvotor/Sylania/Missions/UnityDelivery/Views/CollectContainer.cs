/*
 * Wraps the claim button of a task card, forwarding its clicks as OnClaim and letting callers
 * switch whether it can be pressed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Missions.UnityDelivery.Views
{
    public class CollectContainer : MonoBehaviour
    {
        [SerializeField] private Button claimButton;

        public event Action OnClaim;

        private void Start()
        {
            // The listener is added in Start, so it is not registered until the component's first
            // frame.
            claimButton.onClick.AddListener(Claim);
        }

        public void Disable()
        {
            claimButton.interactable = false;
        }

        public void Enable()
        {
            claimButton.interactable = true;
        }

        private void Claim()
        {
            // The event is raised without a null check, so a subscriber must be attached before
            // the button is clicked.
            OnClaim();
        }
    }
}
