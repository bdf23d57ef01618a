/*
 * Entry button for the event. On Awake it hands itself to EventsPresenterProvider and caches a
 * translator. It then reports enable, disable, clicks and countdown end through events, while
 * public methods set the label, badge and highlight or open the lobby. The event name and the
 * countdown share one label, so whichever writes last is shown.
 */
using System;
using Garvotor.Sylania.Events.Infrastructure.Providers;
using Garvotor.Sylania.Events.Presentation.Widgets;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure.Provider;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Translation;
using Garvotor.Utilities.Rx;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Events.UnityDelivery.Widgets
{
	public class UnityEventsWidget : MonoBehaviour, EventsWidget
	{
		[SerializeField]
		private Button enterEventButton;

		[SerializeField]
		private TextMeshProUGUI label;

		[SerializeField]
		private GameObject badge;

		[SerializeField]
		private Image background;

		[SerializeField]
		private Color defaultColor;

		[SerializeField]
		private Color highlightColor;

		private Translator translator;

		private readonly Disposer subscriptions = Disposer.Create();

		/// <summary>
		/// These events have no default handler, so each must have a subscriber before it is
		/// raised; for example, OnViewEnabled is raised in OnEnable right after Awake.
		/// </summary>
		public event Action OnViewEnabled;
		public event Action OnViewDisabled;
		public event Action OnButtonClicked;
		public event Action OnCountdownEnd;

		private void Awake()
		{
			EventsPresenterProvider.ProvideButtonWidgetPresenter(this);

			translator = EventsConfigurationProvider.GetTranslator();

			enterEventButton.onClick.AddListener(() => { OnButtonClicked(); });
		}

		private void OnEnable()
		{
			OnViewEnabled();
		}

		private void OnDisable()
		{
			OnViewDisabled();
			subscriptions.Dispose();
		}

		public void ShowActiveEvent()
		{
			label.text = translator.Translate("TID_event_name_tictac5");
		}

		public void ShowCountdown(int remainingTime)
		{
			// Fills the label with the full time at once, then overwrites it on each tick.
			// Disposing in OnDisable stops the timer, so a widget disabled mid-countdown does not
			// raise OnCountdownEnd.
			UpdateTimer(remainingTime);

			SecondsTimer.Create(remainingTime)
				.Do(UpdateTimer)
				.DoOnCompleted(() => OnCountdownEnd())
				.Subscribe().AddTo(subscriptions);
		}

		private void UpdateTimer(int remainingSeconds)
		{
			label.text = StringTimeFormatter.GetSmartFormat(remainingSeconds);
		}

		public void NavigateToLobby()
		{
			// Resolves the navigator through DependencyProvider and opens the lobby with an intro
			// bundle. The returned stream is subscribed and its result ignored.
			Navigator navigator = DependencyProvider.Get<Navigator>();
			navigator.Navigate<UnityEventsLobbyView>(new EventsLobbyIntroBundle()).Subscribe();
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		public void ShowBadge()
		{
			badge.SetActive(true);
		}

		public void HideBadge()
		{
			badge.SetActive(false);
		}

		public void ToggleHighlight(bool isHighlighted)
		{
			// Picks one of the two serialized colours, so the background never keeps any earlier
			// colour.
			background.color = isHighlighted ? highlightColor : defaultColor;
		}
	}
}
