/*
 * Three view bundles, each putting the events lobby view into one state (intro, challenge advance
 * or idle) by calling a single method on it when the bundle is applied.
 */
using Garvotor.Sylania.Shared.Presentation.Navigation;

namespace Garvotor.Sylania.Events.UnityDelivery
{
    public class EventsLobbyIntroBundle : ViewBundle<UnityEventsLobbyView>
    {
        public void Apply(UnityEventsLobbyView view)
        {
            view.ShowIntro();
        }
    }

    public class EventsLobbyAdvanceBundle : ViewBundle<UnityEventsLobbyView>
    {
        public void Apply(UnityEventsLobbyView view)
        {
            view.ShowChallengeAdvance();
        }
    }

    public class EventsLobbyIdleBundle : ViewBundle<UnityEventsLobbyView>
    {
        public void Apply(UnityEventsLobbyView view)
        {
            view.ShowIdle();
        }
    }
}
