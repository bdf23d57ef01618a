/*
 * Unity view for the connection-lost popup. It creates its presenter through
 * ConnectionLostPopupProvider, forwards retry clicks to it, and draws the text, buttons and
 * countdown the presenter asks for. Destroy removes the game object and releases the countdown,
 * the click subscription and the presenter's subscriptions.
 */
using System;
using SocialModule.Core.Infraestructure.Connection;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace SocialModule.Presentation.ConnectionLost
{
	public class ConnectionLostPopupController : MonoBehaviour, ConnectionLostPopupView
	{
		public Text StateText;
		public Button RetryButton;
		public GameObject DisabledBackground;
		public GameObject SuccessConnectionBackground;

		CompositeDisposable disposables;
		private IDisposable counterDisposable;

		private ConnectionLostPopupPresenter presenter;


		public void Init(ConnectionStatus connectionStatus)
		{
			SuccessConnectionBackground.SetActive(false);
			// presenter.Init may already call back into this view, so the serialized fields must
			// be assigned before Init runs.
			presenter = ConnectionLostPopupProvider.ProvidePresenter(this);
			presenter.Init(connectionStatus);
			RegisterSubscription();
		}

		public void Destroy()
		{
			// Unity destroys the object at the end of the frame, so the cleanup below still runs.
			Destroy(gameObject);
			DisposeCounter();
			DisposeSubscriptions();
			presenter.OnDestroy();
		}

		/// <summary>
		/// The button is visible in both enabled and disabled states; only the overlay and
		/// interactivity differ.
		/// </summary>
		public void EnableRetryButton()
		{
			RetryButton.gameObject.SetActive(true);
			RetryButton.enabled = true;
			DisabledBackground.SetActive(false);
		}

		public void DisableRetryButton()
		{
			RetryButton.gameObject.SetActive(true);
			RetryButton.enabled = false;
			DisabledBackground.SetActive(true);
		}

		public void ShowSuccessConnection()
		{
			SuccessConnectionBackground.SetActive(true);
			RetryButton.gameObject.SetActive(false);
		}

		public void UpdateState(string text)
		{
			// Stops a running countdown so it cannot overwrite the new text.
			DisposeCounter();
			StateText.text = text;
		}

		public void WaitReconnectState(int waitingTime, Func<int, string> textFormatter)
		{
			var counter = waitingTime;

			// StartWith shows the first value at once, and Take(waitingTime) stops after that many
			// updates. The displayed number comes from counter, not the emitted value. For 3 it
			// shows 3, 2, 1 at 0, 1 and 2 s; for 0 it shows nothing.
			counterDisposable = Observable.Interval(TimeSpan.FromSeconds(1))
				.StartWith(waitingTime)
				.Take(waitingTime)
				.Select(_ => counter--)
				.Subscribe(value => StateText.text = textFormatter(value));
		}

		private void RegisterSubscription()
		{
			disposables = new CompositeDisposable(
				SubscribeToOnRetryButtonPressed()
			);
		}

		private IDisposable SubscribeToOnRetryButtonPressed()
		{
			return RetryButton
				.OnClickAsObservable()
				.Subscribe(_ => presenter.OnRetryButtonPressed());
		}

		private void DisposeSubscriptions()
		{
			disposables.Clear();
		}

		private void DisposeCounter()
		{
			counterDisposable?.Dispose();
		}
	}
}
