/*
 * Holds a claim button. Start wires the button to raise OnClaim, and Enable and Disable switch
 * whether the button can be pressed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Missions.UnityDelivery.Views
{
    public class CollectContainer : MonoBehaviour
    {   
        [SerializeField]
        private Button claimButton = null;

        public event Action OnClaim;

        private void Start()
        {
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
            // Raised without a null check, so a handler must be attached before the button is
            // pressed.
            OnClaim();
        }
    }
}
