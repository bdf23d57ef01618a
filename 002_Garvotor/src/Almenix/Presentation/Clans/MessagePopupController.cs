/*
 * Runs a message popup overlay that MessagePopupBuilder fills in. On load it subscribes the
 * confirm, cancel, background and close buttons; any button the prefab lacks gets an empty
 * subscription. Background and close only dismiss the overlay, while confirm and cancel dismiss it
 * and then run their actions. A presenter is optional and, when bound, gets OnLoad.
 */
using System;
using Almenix.Infrastructure.Factories;
using Functional.Maybe;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;
using ViewNavigator.Infrastructure.Behaviours;
using Object = UnityEngine.Object;

namespace Almenix.Presentation.Clans
{
	public class MessagePopupController : UnityView
	{
		public Image Background;
		public Text Title;
		public Text Message;
		public Text ConfirmButtonText;
		public Button ConfirmButton;
		public Text CancelButtonText;
		public Button CancelButton;
		public Button CloseButton;

		public Action ConfirmAction;
		public Action<MessagePopupPresenter> CancelAction;

		protected MessagePopupPresenter presenter;

		public static MessagePopupBuilder Builder()
		{
			return new MessagePopupBuilder();
		}

		public void Bind(MessagePopupPresenter presenterToBind)
		{
			presenter = presenterToBind;
		}

		protected override void DidLoad()
		{
			RegisterLifeCycleSubscriptions(ConfirmButtonObservable(), CancelButtonObservable(), BackgroundObservable(), CloseButtonObservable());
			// The presenter is null when the popup was built without one, so OnLoad runs only when
			// one is bound.
			presenter.ToMaybe().Do(p => p.OnLoad());
		}

		private IDisposable BackgroundObservable()
		{
			return Background.OnPointerClickAsObservable().Subscribe(_ => { DismissOverlay(); });
		}

		private IDisposable ConfirmButtonObservable()
		{
			if (ConfirmButton == null)
			{
				return Disposable.Empty;
			}

			return ConfirmButton.OnClickAsObservable().Subscribe(_ => { OnAcceptButtonPressed(); });
		}

		private IDisposable CancelButtonObservable()
		{
			if (CancelButton == null)
			{
				return Disposable.Empty;
			}

			return CancelButton.OnClickAsObservable().Subscribe(_ => { OnCancelButtonPressed(); });
		}

		private IDisposable CloseButtonObservable()
		{
			if (CloseButton == null)
			{
				return Disposable.Empty;
			}

			return CloseButton.OnClickAsObservable().Subscribe(_ => { DismissOverlay(); });
		}

		protected virtual void OnAcceptButtonPressed()
		{
			DismissOverlay();
			// The overlay is dismissed before the confirm action runs.
			ConfirmAction();
		}

		protected virtual void OnCancelButtonPressed()
		{
			DismissOverlay();
			// The cancel action gets the bound presenter, which is null when none was bound.
			CancelAction(presenter);
		}

		protected override void DidUnload()
		{
			Destroy(gameObject);
		}
	}
}
