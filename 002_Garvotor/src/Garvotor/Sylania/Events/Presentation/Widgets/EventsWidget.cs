/*
 * Contract for the events entry widget. It raises enable, disable, click and countdown-end events,
 * and is told to show the active event or a countdown, navigate to the lobby, hide, show or hide a
 * badge, and set a highlight.
 */
using System;

namespace Garvotor.Sylania.Events.Presentation.Widgets
{
    public interface EventsWidget
    {
        event Action OnViewEnabled;
        event Action OnViewDisabled;
        event Action OnButtonClicked;
        event Action OnCountdownEnd;

        void ShowActiveEvent();
        void ShowCountdown(int remainingTime);
        void NavigateToLobby();

        void Hide();
        void ShowBadge();
        void HideBadge();
        void ToggleHighlight(bool isHighlighted);
    }
}
