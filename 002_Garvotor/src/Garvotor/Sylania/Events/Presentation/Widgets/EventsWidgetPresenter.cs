/*
 * Controls the events entry widget. Each time the widget is enabled, or its countdown ends, it
 * retrieves the events calendar and stores it. It then shows one of three states: an active event
 * (highlighted unless every active event is completed, with a badge if the badge use case says
 * so), a countdown to the next event, or a hidden widget. A click acts on the stored calendar
 * only; if it has a current event, the click claims a tickets gift before navigating to the lobby,
 * and hides and marks the badge. Subscriptions are disposed when the view is disabled.
 */
using System;
using System.Linq;
using Garvotor.Sylania.Events.Core.Actions;
using Garvotor.Sylania.Events.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Utilities.Rx;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.Events.Presentation.Widgets
{
    public class EventsWidgetPresenter
    {
        private readonly RetrieveEventsCalendar retrieveEventsCalendar;
        private readonly EventsWidget view;
        private readonly ShouldShowEventsBadge shouldShowEventsBadge;
        private readonly RefreshEventsViewed refreshEventBadges;
        private readonly ClaimTicketsGiftReward claimTicketsGiftReward;
        /// <summary>
        /// Set only once a calendar retrieval has delivered a value. OnButtonClicked reads it, so a
        /// click before the first retrieval is ignored.
        /// </summary>
        private EventsCalendar events;
        private readonly Disposer subscriptions = Disposer.Create();

        public EventsWidgetPresenter(EventsWidget view,
            RetrieveEventsCalendar retrieveEventsCalendar,
            ShouldShowEventsBadge shouldShowEventsBadge,
            RefreshEventsViewed refreshEventBadges,
            ClaimTicketsGiftReward claimTicketsGiftReward)
        {
            this.view = view;
            this.retrieveEventsCalendar = retrieveEventsCalendar;
            this.shouldShowEventsBadge = shouldShowEventsBadge;
            this.refreshEventBadges = refreshEventBadges;
            this.claimTicketsGiftReward = claimTicketsGiftReward;

            view.OnViewEnabled += Present;
            // Re-running the retrieval when the countdown ends lets the widget switch from the
            // countdown state to the active state.
            view.OnCountdownEnd += Present;
            view.OnViewDisabled += Dispose;
            view.OnButtonClicked += OnButtonClicked;
        }

        private void Present()
        {
            retrieveEventsCalendar.Execute()
                .Do(OnEventsRetrieved)
                .Subscribe()
                .AddTo(subscriptions);
        }

        private void Dispose()
        {
            subscriptions.Dispose();
        }

        private void OnButtonClicked()
        {
            if (events == null)
            {
                return;
            }
            // These steps run at once on the stored calendar. Navigation waits on the asynchronous
            // gift claim, but the badge is hidden and marked as viewed right away, without waiting
            // for the claim. With no current event, the click does nothing.
            events.GetCurrentEvent()
                .Do(_ => { NavigateToLobby(); })
                .Do(_ => { HideBadge(); })
                .Do(_ => { MarkBadgeEventAsShown(); })
                .DoWhenAbsent(() => { });
        }

        private void NavigateToLobby()
        {
            // The lobby opens only once the claim emits a value. If the claim emits nothing, the
            // widget stays where it is.
            claimTicketsGiftReward.Execute()
                .Do(_ => view.NavigateToLobby())
                .Subscribe()
                .AddTo(subscriptions);
        }

        private void OnEventsRetrieved(EventsCalendar eventsCalendar)
        {
            events = eventsCalendar;
            if (eventsCalendar.IsThereAnyActiveEvent())
            {
                view.ShowActiveEvent();
                // The widget is highlighted while at least one active event is unfinished. For
                // example, with two active events of which one is completed, All is false and the
                // highlight is turned on.
                bool allChallengesAreCompleted = eventsCalendar.GetActiveEvents()
                    .All(activeEvent => activeEvent.HasBeenCompleted());
                ToggleHighlight(!allChallengesAreCompleted);
                ShowBadgeIfNecessary(eventsCalendar);
            }
            else
            {
                // With no active event, a known time until the next event hides the badge, clears
                // the highlight and starts the countdown with that time. With no next event, the
                // widget is hidden.
                eventsCalendar.TimeUntilNextEvent
                    .Do(_ => { HideBadge(); })
                    .Do(_ => { ToggleHighlight(false); })
                    .Do(view.ShowCountdown)
                    .DoWhenAbsent(() => view.Hide());
            }
        }

        private void ToggleHighlight(bool isHighligthed)
        {
            view.ToggleHighlight(isHighligthed);
        }

        private void ShowBadgeIfNecessary(EventsCalendar eventsCalendar)
        {
            if (ShouldShowEventsBadge(eventsCalendar))
            {
                ShowBadge();
            }
        }

        private bool ShouldShowEventsBadge(EventsCalendar refreshedEvents)
        {
            return shouldShowEventsBadge.Execute(refreshedEvents);
        }

        private void MarkBadgeEventAsShown()
        {
            // Passes the calendar from the latest retrieval, not a freshly fetched one.
            refreshEventBadges.Execute(events);
        }

        private void ShowBadge()
        {
            view.ShowBadge();
        }

        private void HideBadge()
        {
            view.HideBadge();
        }
    }
}
