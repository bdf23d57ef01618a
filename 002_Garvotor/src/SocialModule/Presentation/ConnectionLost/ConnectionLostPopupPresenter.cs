using System;
using SocialModule.Core.Domain.Connections;
using SocialModule.Core.Infraestructure.Connection;
using Garvotor.I18n;
using UniRx;

namespace SocialModule.Presentation.ConnectionLost
{
	/// <summary>
	/// Maps each connection status to the popup's text and button state, and closes the popup a set
	/// time after success.
	/// </summary>
	public class ConnectionLostPopupPresenter
	{
		private readonly ConnectionLostPopupView view;
		private readonly ForceReconnect forceReconnect;
		private readonly IObservable<ConnectionStatus> connectionStatusObservable;
		private readonly IScheduler mainThread;
		private readonly I18nTexts i18NTexts;
		private readonly InternetNotifier internetNotifier;
		private readonly IScheduler timeBasedOperation;
		private readonly int waitToDestroyView;
		private readonly int errorMessageDisplayTime;
		private CompositeDisposable disposables;
		
		public ConnectionLostPopupPresenter(ConnectionLostPopupView view,
			ForceReconnect forceReconnect,
			IObservable<ConnectionStatus> connectionStatusObservable,
			IScheduler mainThread,
			I18nTexts i18NTexts,
			IScheduler timeBasedOperation,
			int waitToDestroyView,
			int errorMessageDisplayTime)
		{
			this.view = view;
			this.forceReconnect = forceReconnect;
			this.connectionStatusObservable = connectionStatusObservable;
			this.mainThread = mainThread;
			this.i18NTexts = i18NTexts;
			this.timeBasedOperation = timeBasedOperation;
			this.waitToDestroyView = waitToDestroyView;
			this.errorMessageDisplayTime = errorMessageDisplayTime;
		}

		public void Init(ConnectionStatus connectionStatus)
		{
			// The popup opens showing the status that caused it, with retry enabled.
			ShowNeedsForceStatus(connectionStatus);

			disposables = new CompositeDisposable(
				SubscribeToDisconnectedStatus(),
				SubscribeToConnectedStatus(),
				SubscribeToConnectingStatus()
			);
		}

		public void OnRetryButtonPressed()
		{
			view.DisableRetryButton();
			forceReconnect.Execute();
		}

		private IDisposable SubscribeToDisconnectedStatus()
		{
			return connectionStatusObservable
				.Where(status => ConnectionStatus.Disconnected == status)
				.Subscribe(status =>
				{
					view.UpdateState(i18NTexts.GetText("TID_connected_not"));
					view.DisableRetryButton();
				});
		}

		private IDisposable SubscribeToConnectedStatus()
		{
			return connectionStatusObservable
				.Where(status => ConnectionStatus.Connected == status)
				.Subscribe(status =>
				{
					view.UpdateState(i18NTexts.GetText("TID_connected"));
					view.ShowSuccessConnection();
					// Added to the same set so the close timer is cancelled if the popup is torn
					// down first.
					disposables.Add(DestroyIn(waitToDestroyView));
				});
		}

		private IDisposable SubscribeToConnectingStatus()
		{
			return connectionStatusObservable
				.Where(status => ConnectionStatus.Connecting == status)
				.Subscribe(status =>
				{
					view.UpdateState(i18NTexts.GetText("TID_connecting"));
					view.DisableRetryButton();
				});
		}

		/// <summary>
		/// The connection's status tells no cause (the service retries on its own while the internet is up), so the
		/// popup opens with the general message and the retry at hand.
		/// </summary>
		private void ShowNeedsForceStatus(ConnectionStatus connectionStatus)
		{
			view.UpdateState(i18NTexts.GetText("TID_connected_not"));
			view.EnableRetryButton();
		}
		
		private IDisposable DestroyIn(int destroyTime)
		{
			return Observable
				.Timer(TimeSpan.FromSeconds(destroyTime), timeBasedOperation)
				.ObserveOn(mainThread)
				.Subscribe(_ => view.Destroy());
		}

		public void OnDestroy()
		{
			DisposeSubscriptions();
		}

		private void DisposeSubscriptions()
		{
			disposables.Clear();
		}
	}
}
