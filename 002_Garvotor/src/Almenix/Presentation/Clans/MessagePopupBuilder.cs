/*
 * Gathers message popup settings through chained With calls and turns them into a
 * MessagePopupController in Build. Build checks the settings, loads and instantiates the prefab
 * from Resources, binds the optional presenter both ways, and copies each setting only where the
 * prefab has the matching part. Settings left unset keep whatever the prefab holds.
 */
using System;
using Almenix.Core.Exceptions;
using Almenix.Infrastructure.Factories;
using Almenix.Utils;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using ViewNavigator.Infrastructure.Behaviours;
using static SocialModule.Core.Infraestructure.Utils.StringExtensions;

namespace Almenix.Presentation.Clans
{
	public class MessagePopupBuilder
	{
		private string PrefabPath { get; set; }
		private MessagePopupPresenter Presenter { get; set; }
		private string Title { get; set; }
		private string Message { get; set; }
		private string ConfirmText { get; set; }
		private Action ConfirmAction { get; set; }
		/// <summary>
		/// Stays false unless WithCloseButton is called, so the close button is hidden by default.
		/// </summary>
		private bool ShowCloseButton { get; set; }
		private Action<MessagePopupPresenter> CancelAction { get; set; }
		private string CancelText { get; set; }

		public MessagePopupBuilder WithPrefabPath(string prefabPath)
		{
			PrefabPath = prefabPath;
			return this;
		}

		public MessagePopupBuilder WithPresenter(MessagePopupPresenter presenter)
		{
			Presenter = presenter;
			return this;
		}

		public MessagePopupBuilder WithTitle(string title)
		{
			Title = title;
			return this;
		}

		public MessagePopupBuilder WithMessage(string message)
		{
			Message = message;
			return this;
		}

		public MessagePopupBuilder WithConfirmButton(string confirmText, Action confirmAction)
		{
			ConfirmText = confirmText;
			ConfirmAction = confirmAction;
			return this;
		}

		public MessagePopupBuilder WithCloseButton()
		{
			ShowCloseButton = true;
			return this;
		}

		public MessagePopupBuilder WithCancelButton(string cancelText, Action<MessagePopupPresenter> cancelAction)
		{
			CancelText = cancelText;
			CancelAction = cancelAction;
			return this;
		}

		public UnityView Build()
		{
			ValidateMessagePopupBuilding();
			// A null PrefabPath falls back to the default message popup prefab.
			var messagePopup = InstantiateView(PrefabPath);
			if (Presenter != null)
			{
				messagePopup.Bind(Presenter);
				Presenter.Bind(messagePopup);
			}

			// Close button, title and button texts are optional on the prefab; Message is written
			// without a check, so the prefab needs it.
			if (messagePopup.CloseButton != null)
			{
				messagePopup.CloseButton.gameObject.SetActive(ShowCloseButton);
			}

			if (messagePopup.Title != null)
			{
				messagePopup.Title.text = Title;
			}

			messagePopup.Message.text = Message;
			if (messagePopup.ConfirmButtonText != null && ConfirmText != null)
			{
				messagePopup.ConfirmButtonText.text = ConfirmText;
			}

			// When no action is set, the controller's action field is left as it was.
			if (ConfirmAction != null)
			{
				messagePopup.ConfirmAction = ConfirmAction;
			}

			if (messagePopup.CancelButtonText != null && CancelText != null)
			{
				messagePopup.CancelButtonText.text = CancelText;
			}

			if (CancelAction != null)
			{
				messagePopup.CancelAction = CancelAction;
			}

			return messagePopup;
		}

		private void ValidateMessagePopupBuilding()
		{
			// A null or empty message throws before anything is instantiated.
			if (Message.IsNullOrEmpty())
			{
				throw new InvalidArgumentException("Description must be Configured.");
			}

			if (!IsValidButtonBuilding())
			{
				throw new InvalidArgumentException("ConfirmButton must be Configured.");
			}
		}

		private bool IsValidButtonBuilding()
		{
			// Confirm text and action must come together or not at all: text with no action, or an
			// action with empty text, throws. Cancel settings are not checked.
			return AreBothEmpty(ConfirmText, ConfirmAction) || AreBothSet(ConfirmText, ConfirmAction);
		}

		private bool AreBothSet(string text, Action action)
		{
			return action != null && !text.IsNullOrEmpty();
		}

		private bool AreBothEmpty(string text, Action action)
		{
			return action == null && text.IsNullOrEmpty();
		}

		private MessagePopupController InstantiateView(string prefabPath)
		{
			// The default path is looked up even when a prefab path was given.
			var messagePopupPrefabPath = ClanProvider.ProvideClanPrefabProvider().ProvideMessagePopupPrefabPath();
			var loadedPrefabPath = prefabPath ?? messagePopupPrefabPath;
			var prefab = Resources.Load<GameObject>(loadedPrefabPath);
			var instance = UnityEngine.Object.Instantiate(prefab);
			var builder = instance.GetComponent<MessagePopupController>();
			// GetComponent returns null when the instance has no MessagePopupController.
			if (builder == null)
			{
				throw new InvalidArgumentException("Prefab must have a MessagePopup script component.");
			}

			return builder;
		}
	}
}
