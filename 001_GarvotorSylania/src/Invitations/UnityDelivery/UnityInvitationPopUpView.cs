/*
 * Shows a pending invitation's guest name in a popup that starts hidden. The cancel button and
 * application quit are passed on as events. Show activates the popup and fills the name, Close
 * goes through the display handler, and Hide simply deactivates it.
 */
using System;
using Garvotor.Sylania.Invitations.Core.Domain;
using Garvotor.Sylania.Invitations.Presentation;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Invitations.UnityDelivery
{
	public class UnityInvitationPopUpView : MonoBehaviour, InvitationPopUpView
	{
		/// <summary>
		/// Empty default handlers let both events be raised without null checks.
		/// </summary>
		public event Action OnInvitationCancel = () => { };
		public event Action OnFocusLost = () => { };
		
		[SerializeField] private Button CancelButton;
		[SerializeField] private TextMeshProUGUI GuestUsername;
		[SerializeField] private PopupDisplayHandler displayHandler;

		private void Awake()
		{
			gameObject.SetActive(false);

			// The lambda looks up the event when clicked, so listeners added later still run.
			CancelButton.onClick.AddListener(() => { OnInvitationCancel(); });
			
			displayHandler.Setup(gameObject);
		}
		
		public void Show(Invitation invitation)
		{
			gameObject.SetActive(true);
			GuestUsername.text = invitation.GuestName();
		}

		public void Close()
		{
			displayHandler.Close("close")
				.Subscribe();
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		private void OnApplicationQuit()
		{
			// Quitting the application is reported to listeners as a loss of focus.
			OnFocusLost();
		}
	}
}
