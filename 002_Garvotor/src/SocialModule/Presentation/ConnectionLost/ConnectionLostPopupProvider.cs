/*
 * Static wiring for the connection-lost popup. It builds the presenter from SocialFactory services
 * and returns the handler that shows the popup when the connection is lost. It keeps at most one
 * live popup instance, reusing it while Unity has not destroyed it. A registered custom action
 * replaces the popup completely.
 */
using System;
using SocialModule.Core.Domain.Connections;
using SocialModule.Core.Domain.Social;
using SocialModule.Core.Infraestructure.Connection;
using Garvotor.I18n;
using Functional.Maybe;
using UniRx;
using UnityEngine;

namespace SocialModule.Presentation.ConnectionLost
{
	public static class ConnectionLostPopupProvider
	{
		/// <summary>
		/// Both values are in seconds: the delay before a successful popup closes, and the time an
		/// error message stays before the countdown.
		/// </summary>
		private const int WaitToDestroyView = 2;
		private const int ErrorMessageDisplayTime = 1;

		/// <summary>
		/// Last created popup; it may refer to a destroyed object, so reads go through
		/// GetConnectionLostPopupView.
		/// </summary>
		private static Maybe<GameObject> instance;
		private static Maybe<Action> customOnConnectionLostAction;

		public static void SetCustomOnConnectionLostAction(Action customAction)
		{
			// Once set, every later connection loss invokes this action instead of showing the
			// popup; the status is not passed to it.
			customOnConnectionLostAction = customAction.ToMaybe();
		}

		public static ConnectionLostPopupPresenter ProvidePresenter(ConnectionLostPopupView view)
		{
			return new ConnectionLostPopupPresenter(
				view,
				SocialFactory.ProvideForceReconnect(),
				SocialFactory.ProvideConnectionService().GetConnectionStatusObservable(),
				Scheduler.MainThread,
				I18N.GetInstance().i18nTexts,
				Scheduler.DefaultSchedulers.TimeBasedOperations,
				WaitToDestroyView,
				ErrorMessageDisplayTime
			);
		}

		public static Action<ConnectionStatus> ProvideOnConnectionLostAction()
		{
			return connectionStatus =>
			{
				customOnConnectionLostAction.Match(
					customAction => customAction.Invoke(),
					() =>
					{
						// An existing popup is not initialized again; it keeps updating through
						// its presenter's subscriptions. Only a new instance receives the current
						// status.
						var view =  GetConnectionLostPopupView()
							.OrElse(() =>
							{
								var go = ProvideConnectionLostPopupView();
								instance = go.ToMaybe();

								var connectionLostView = go.GetComponent<ConnectionLostPopupView>();
								connectionLostView.Init(connectionStatus);

								return go;
							});
						
						// Moves the popup to the end of its parent's children so it draws above
						// its siblings.
						view.transform.SetAsLastSibling();
					}
				);
			};
		}

		private static Maybe<GameObject> GetConnectionLostPopupView()
		{
			// Unity's overloaded null check treats destroyed objects as null, so a closed popup
			// leads to a new one.
			return instance.Where(go => go != null);
		}

		private static GameObject ProvideConnectionLostPopupView()
		{
			// The prefab is loaded from Resources and placed under the popup container. The
			// RectTransform is then stretched to fill that container with zero offsets and unit
			// scale.
			var connectionLoss = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("ConnectionLostPopupDefault"),
				SocialFactory.ProvidePopupContainer().transform);
			var rectTransform = connectionLoss.GetComponent<RectTransform>();
			rectTransform.anchorMin = new Vector2(0, 0);
			rectTransform.anchorMax = new Vector2(1, 1);
			rectTransform.offsetMax = Vector2.zero;
			rectTransform.offsetMin = Vector2.zero;
			rectTransform.pivot = new Vector2(0.5f, 0.5f);
			rectTransform.anchoredPosition = Vector2.zero;
			rectTransform.localScale = Vector3.one;
			return connectionLoss;
		}
	}
}
