/*
 * Drives the events lobby screen. On Awake it hands itself to EventsPresenterProvider. It then
 * exposes methods that build the challenge list, run the countdown, scroll to the current progress
 * and open reward pop-ups, and it raises events back for clicks, state changes and timer end.
 * Challenge widgets are cloned from a template that Awake moves out of its container, so the
 * container holds only clones. New clones are inserted at the top, so logical index 0 is the last
 * child. Timer, scroll and status subscriptions all go into one disposer, which is disposed
 * whenever the object is disabled.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.Events.Core.Domain;
using Garvotor.Sylania.Events.Infrastructure.Providers;
using Garvotor.Sylania.Events.Presentation;
using Garvotor.Sylania.Events.UnityDelivery.Widgets;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Utils;
using Garvotor.Utilities;
using Garvotor.Utilities.Rx;
using TMPro;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Events.UnityDelivery
{
	public class UnityEventsLobbyView : MonoBehaviour, EventsLobbyView, BackAble, Hideable, Showable<UnityEventsLobbyView>
	{
		[SerializeField]
		private Button goBackButton;
		[SerializeField]
		private TextMeshProUGUI timer;
		[SerializeField]
		private UnityShowdownChallengeWidget challengeTemplate;
		[SerializeField]
		private UnityShowdownProgressWidget progressWidget;
		[SerializeField]
		private ScrollRect showdownScrollRect;
        [SerializeField]
        private Animator screenAnimator;
        [SerializeField]
        private GameObject ticketsContainer;
        [SerializeField]
        private TextMeshProUGUI ticketsQuantity;

		/// <summary>
		/// Events start with empty delegates, so raising them needs no null check even when nothing
		/// is subscribed.
		/// </summary>
		public event Action OnBackButtonClicked = delegate { };
		public event Action OnViewHidden = delegate { };

		public event Action OnViewOpened = delegate { };
		public event Action OnViewResumed = delegate { };
		public event Action OnChallengeStart = delegate { };
		public event Action OnChallengeCompleted = delegate { };
		public event Action OnCountdownEnd = delegate { };

		/// <summary>
		/// Collects countdown, scroll-tween and status subscriptions so that OnDisable can stop
		/// them all at once.
		/// </summary>
		private readonly Disposer subscriptions = Disposer.Create();
		/// <summary>
		/// Parent of the challenge clones, taken from the template's original parent in
		/// SetupShowdownContainer.
		/// </summary>
		private Transform showdownContainer;

		/// <summary>
		/// Runs once when the object first activates. It registers the view, wires the back button
		/// and detaches the template, then hides itself, so the lobby stays inactive until Show is
		/// called.
		/// </summary>
		private void Awake()
		{
			EventsPresenterProvider.ProvideEventsLobbyPresenter(this);
			goBackButton.onClick.AddListener(() => { OnBackButtonClicked(); });
			SetupShowdownContainer();
			Hide();
		}

		/// <summary>
		/// Activates the object before applying the bundle, so the bundle works on a live view. The
		/// returned stream emits one Unit and completes at once.
		/// </summary>
		public IObservable<Unit> Show(ViewBundle<UnityEventsLobbyView> viewBundle)
		{
			gameObject.SetActive(true);
			viewBundle.Apply(this);
			return Observable.ReturnUnit();
		}

		private void OnEnable()
		{
			// Hides the tickets on every enable, until ShowTickets is called again.
			ticketsContainer.SetActive(false);
		}

		public void NavigateToChallenge(int targetScore)
		{
			EventsConfigurationProvider.GetApplicationNavigator().NavigateToTicTac5(targetScore);
		}

		public void OpenShop()
		{
			EventsConfigurationProvider.GetApplicationNavigator().OpenShop();
		}

		public void OpenTicketsShopPopUp(Action onPurchaseSucceed)
		{
			EventsConfigurationProvider.GetApplicationNavigator().OpenTicketShop(onPurchaseSucceed);
		}

		public IObservable<Unit> ShowChallengeCrownsReward(int crownsAmount)
		{
			var bundle = new ChallengeRewardBundle(crownsAmount);
			return EventsConfigurationProvider.GetNavigator().NavigatePopUp<UnityShowdownChallengeRewardModal>(bundle);
		}

		public IObservable<Unit> ShowEventGoldReward(int goldAmount)
		{
			var bundle = new EventsRewardBundle(goldAmount);
			return EventsConfigurationProvider.GetNavigator().NavigatePopUp<UnityEventsRewardModal>(bundle);
		}

		public void StartCountdown(int value)
		{
			// Writes the starting value immediately, so the label is filled before the timer's
			// first emission. Each tick then overwrites it, and OnCountdownEnd fires when the
			// timer completes.
			UpdateTimer(value);

			SecondsTimer.Create(value)
				.DoOnCompleted(() => OnCountdownEnd())
				.Subscribe(UpdateTimer)
				.AddTo(subscriptions);
		}

		/// <summary>
		/// Destroys only active children, so inactive ones are left in place. Unity defers Destroy
		/// to the end of the frame, so childCount and GetChallengeByIndex still see the old widgets
		/// until then.
		/// </summary>
		public void ClearChallenges()
		{
			foreach (Transform container in showdownContainer)
			{
				if (container.gameObject.activeSelf)
				{
					Destroy(container.gameObject);
				}
			}
		}

		/// <summary>
		/// Each clone goes to sibling index 0, so the most recently prepended challenge is the
		/// first child. The play-button handler raises OnChallengeStart without saying which
		/// challenge was clicked.
		/// </summary>
		public void PrependTicTac5Challenge(ChallengeStatus status, int crownReward, int targetScore, int currencyAmount,
			Currency currency)
		{
			UnityShowdownChallengeWidget challenge = Instantiate(challengeTemplate, showdownContainer);
			challenge.gameObject.SetActive(true);
			challenge.transform.SetSiblingIndex(0);
			challenge.OnPlayButtonClicked += () => { OnChallengeStart(); };
			challenge.Setup(targetScore, crownReward);
			challenge.SetPrice(currency, currencyAmount);
			SetChallengeStatus(status, challenge);
		}

		public void RefreshChallenge(int challengeIndex, int currencyAmount, Currency currency,
			ChallengeStatus challengeStatus)
		{
			UnityShowdownChallengeWidget challengeWidget = GetChallengeByIndex(challengeIndex);
			challengeWidget.SetPrice(currency, currencyAmount);
			SetChallengeStatus(challengeStatus, challengeWidget);
		}

		/// <summary>
		/// All three Show* observables are created while the dictionary is built, but only the one
		/// matching status is subscribed. A status outside these three keys throws
		/// KeyNotFoundException.
		/// </summary>
		private void SetChallengeStatus(ChallengeStatus status, UnityShowdownChallengeWidget challengeWidget)
		{
			Dictionary<ChallengeStatus, IObservable<Unit>> statuses = new Dictionary<ChallengeStatus, IObservable<Unit>>
			{
				[ChallengeStatus.Completed] = challengeWidget.ShowAsCompleted(),
				[ChallengeStatus.Available] = challengeWidget.ShowAsAvailable(),
				[ChallengeStatus.Locked] = challengeWidget.ShowAsLocked()
			};

			statuses[status].Subscribe().AddTo(subscriptions);
		}

		public void SetShowdownProgress(int challengeIndex, int showdownSize)
		{
			progressWidget.SetProgress(challengeIndex, showdownSize);
			// The float cast avoids integer division. For example, index 3 of 10 gives 0.3,
			// whereas integer division would give 0.
			float relativeProgress = challengeIndex / (float) showdownSize;
			ScrollToAvailableChallenge(relativeProgress);
		}

		private void ScrollToAvailableChallenge(float relativeProgress)
		{
			// Delays the tween by one frame with NextFrame, then flattens the tween stream into
			// it. The subscription lives in the shared disposer, so disabling the view stops it.
			Observable
				.NextFrame()
				.SelectMany(_ => DoScrollTween(relativeProgress))
				.Subscribe().AddTo(subscriptions);
		}

		public IObservable<Unit> UpdateShowdownProgress(int updatedIndex, int showdownSize)
		{
			return progressWidget.DoUpdateFeedback(updatedIndex, showdownSize);
		}

		public void SetCompletionStatus(bool hasBeenCompleted)
		{
			progressWidget.SetChestStatus(hasBeenCompleted);
		}

		public IObservable<Unit> PlayIntroAnimation()
		{
			// Nothing happens until the stream is subscribed. It then sets "empty", waits a frame,
			// sets "intro", and completes after the first state-machine exit reported by the
			// animator's ObservableStateMachineTrigger behaviour.
			return Observable.ReturnUnit()
				.Do(_ =>
                {
                    screenAnimator.SetTrigger("empty");
                })
                .SelectMany(_ => Observable.NextFrame())
				.Do(_ =>
				{
                    screenAnimator.SetTrigger("intro");
				})
				.Select(_ => screenAnimator.GetBehaviour<ObservableStateMachineTrigger>())
				.SelectMany(stateMachine => stateMachine.OnStateMachineExitAsObservable())
				.First()
				.AsUnitObservable();
		}

        public void ShowTickets(int tickets)
        {
            ticketsContainer.SetActive(true);
            ticketsQuantity.text = tickets.ToString();
        }

        /// <summary>
        /// Uses the same completed display as SetChallengeStatus, but returns the stream to the
        /// caller instead of subscribing it here.
        /// </summary>
        public IObservable<Unit> ShowChallengeCompletedFeedback(int completedChallengeIndex)
		{
			return GetChallengeByIndex(completedChallengeIndex).ShowAsCompleted();
		}

		public IObservable<Unit> ShowUnlockFeedback(int unlockedChallengeIndex)
		{
			return GetChallengeByIndex(unlockedChallengeIndex).ShowAsAvailable();
		}

		private UnityShowdownChallengeWidget GetChallengeByIndex(int index)
		{
			// Counts from the end to undo the prepend order. With 5 children, index 0 maps to
			// child 4 and index 4 to child 0. An index that falls outside the children makes
			// GetChild throw.
			int reversedIndex = showdownContainer.childCount - 1 - index;
			return showdownContainer.GetChild(reversedIndex).GetComponent<UnityShowdownChallengeWidget>();
		}

		private IObservable<float> DoScrollTween(float currentProgress)
		{
			// Tweens from the current scroll position to the target with cubic easing over 0.5. In
			// Unity, vertical normalized position 0 is the bottom, which matches index 0 being the
			// last child.
			return RxTween.Make(showdownScrollRect.verticalNormalizedPosition, currentProgress, 0.5f, Easings.CubicInOut)
				.Do(SetScrollPosition);
		}

		private void SetScrollPosition(float value)
		{
			showdownScrollRect.verticalNormalizedPosition = value;
		}

		private void UpdateTimer(int totalSeconds)
		{
			timer.text = StringTimeFormatter.GetSmartFormat(totalSeconds);
		}

		private void SetupShowdownContainer()
		{
			// Order matters: the container is read from the template's parent before the template
			// moves up to the grandparent. This leaves the container holding only clones, which
			// GetChallengeByIndex depends on.
			challengeTemplate.gameObject.SetActive(false);
			showdownContainer = challengeTemplate.transform.parent;
			challengeTemplate.transform.SetParent(showdownContainer.parent);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		/// <summary>
		/// Runs on every disable, including the one caused by Hide in Awake. It raises OnViewHidden
		/// and then disposes all collected subscriptions.
		/// </summary>
		private void OnDisable()
		{
			OnViewHidden();
			subscriptions.Dispose();
		}

		public Type GetViewType()
		{
			return typeof(UnityEventsLobbyView);
		}

		public void OnBack()
		{
			goBackButton.SimulateClick();
		}

		/// <summary>
		/// ShowIntro, ShowChallengeAdvance and ShowIdle only raise events and change nothing in the
		/// view themselves.
		/// </summary>
		public void ShowIntro()
		{
			OnViewOpened();
		}

		public void ShowChallengeAdvance()
		{
			OnChallengeCompleted();
		}

		public void ShowIdle()
		{
			OnViewResumed();
		}
	}
}
