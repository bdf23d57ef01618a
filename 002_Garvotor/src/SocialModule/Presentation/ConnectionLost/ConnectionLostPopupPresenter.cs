/*
 * Turns connection status changes into popup text and button states. Init first shows the retry
 * prompt for the status that opened the popup, then subscribes one handler per status kind. Each
 * handler picks a localized text and enables or disables retry. A Connected status shows success
 * and schedules the view's destruction. All subscriptions live in one CompositeDisposable that
 * OnDestroy clears.
 */
using System;
using SocialModule.Core.Domain.Connections;
using SocialModule.Core.Infraestructure.Connection;
using Garvotor.I18n;
using UniRx;

namespace SocialModule.Presentation.ConnectionLost
{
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
		/// <summary>
		/// Also holds the destroy timer added on Connected, so clearing it cancels a pending
		/// destroy.
		/// </summary>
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
			// The status that opened the popup is shown as needing a manual retry, with the button
			// enabled.
			ShowNeedsForceStatus(connectionStatus);

			disposables = new CompositeDisposable(
				SubscribeToDisconnectedStatus(),
				SubscribeToConnectedStatus(),
				SubscribeToConnectingStatus(),
				SubscribeToWaitingReconnectStatus(),
				SubscribeToNeedsForceStatus(),
				SubscribeToConnectionFailedError(),
				SubscribeToInternetUnreachableError()
			);
		}

		public void OnRetryButtonPressed()
		{
			// The button stays disabled after the press; ShowNeedsForceStatus is the only place
			// that enables it again.
			view.DisableRetryButton();
			forceReconnect.Execute();
		}

		private IDisposable SubscribeToDisconnectedStatus()
		{
			return connectionStatusObservable
				.Where(status => status.IsDisconnected())
				.Subscribe(status =>
				{
					view.UpdateState(i18NTexts.GetText("TID_connected_not"));
					view.DisableRetryButton();
				});
		}

		private IDisposable SubscribeToConnectedStatus()
		{
			return connectionStatusObservable
				.Where(status => status.IsConnected())
				.Subscribe(status =>
				{
					view.UpdateState(i18NTexts.GetText("TID_connected"));
					view.ShowSuccessConnection();
					// The timer joins the shared disposables, so OnDestroy cancels it if the view
					// goes away first.
					disposables.Add(DestroyIn(waitToDestroyView));
				});
		}

		private IDisposable SubscribeToConnectingStatus()
		{
			return connectionStatusObservable
				.Where(status => status.IsConnecting())
				.Subscribe(status =>
				{
					view.UpdateState(i18NTexts.GetText("TID_connecting"));
					view.DisableRetryButton();
				});
		}

		private IDisposable SubscribeToWaitingReconnectStatus()
		{
			return connectionStatusObservable
				.Where(status => status.IsWaitingReconnect())
				.Do(_ => view.DisableRetryButton())
				.Do(status => status.ReduceReconnectionTimeDelay(errorMessageDisplayTime))
				.Delay(TimeSpan.FromSeconds(errorMessageDisplayTime), timeBasedOperation)
				.Where(status => status.ReconnectionTimeDelay > 0)
				.Subscribe(status =>
				{
					view.WaitReconnectState(status.ReconnectionTimeDelay,
						counter => i18NTexts.GetText("TID_reconnecting_time", counter));
				});
		}
		private IDisposable SubscribeToInternetUnreachableError()
		{
			return connectionStatusObservable
				.Where(status => status.IsInternetUnreachable() && !status.NeedsForce)
				.Subscribe(status =>
				{
					view.UpdateState(i18NTexts.GetText("TID_internet_fail"));
					view.DisableRetryButton();
				});
		}

		private IDisposable SubscribeToConnectionFailedError()
		{
			return connectionStatusObservable
				.Where(status => status.IsConnectionFailed() && !status.NeedsForce)
				.Subscribe(status =>
				{
					view.UpdateState(i18NTexts.GetText("TID_no_server_response"));
					view.DisableRetryButton();
				});
		}

		private IDisposable SubscribeToNeedsForceStatus()
		{
			return connectionStatusObservable
				.Where(status => status.IsNeedsForce())
				.Subscribe(ShowNeedsForceStatus);
		}

		private void ShowNeedsForceStatus(ConnectionStatus connectionStatus)
		{
			// The text depends on what failed; any other kind falls back to the generic
			// not-connected text.
			if (connectionStatus.IsInternetUnreachable())
			{
				view.UpdateState(i18NTexts.GetText("TID_not_connected_try_again"));
			}
			else if (connectionStatus.IsConnectionFailed())
			{
				view.UpdateState(i18NTexts.GetText("TID_not_connected_try_again_servers"));
			}
			else
			{
				view.UpdateState(i18NTexts.GetText("TID_connected_not"));
			}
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
