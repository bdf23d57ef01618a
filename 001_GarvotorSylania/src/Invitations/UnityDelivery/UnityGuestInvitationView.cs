/*
 * A battle-invitation pop-up that starts hidden and shows the inviting player's username when Show
 * is called. Its two button clicks are turned into the OnAccept and OnReject events, and the
 * pop-up closes only when the caller calls Hide.
 */
using System;
using Garvotor.Sylania.Invitations.Core.Domain;
using Garvotor.Sylania.Invitations.Presentation;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Invitations.UnityDelivery
{
    /// <summary>
    /// The pop-up an invited player sees: who invites them to a battle, to accept or reject.
    /// </summary>
    public class UnityGuestInvitationView : MonoBehaviour, GuestInvitationView
    {
        /// <summary>
        /// Both events start with an empty handler, so raising them with no subscriber does not
        /// throw.
        /// </summary>
        public event Action OnAccept = () => { };
        public event Action OnReject = () => { };

        [SerializeField] private TextMeshProUGUI creatorUsername;
        [SerializeField] private Button acceptButton;
        [SerializeField] private Button rejectButton;

        private void Awake()
        {
            gameObject.SetActive(false);
            acceptButton.onClick.AddListener(() => OnAccept());
            rejectButton.onClick.AddListener(() => OnReject());
        }

        public void Show(Invitation invitation)
        {
            creatorUsername.text = invitation.GetCreatorUsername();
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
