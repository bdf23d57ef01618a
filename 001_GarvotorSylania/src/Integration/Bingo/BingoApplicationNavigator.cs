using Garvotor.Sylania.Bingo.Core;
using Garvotor.Sylania.Bingo.Shared;
using Garvotor.Sylania.Events.UnityDelivery;
using Garvotor.Sylania.Home.Presentation;
using Garvotor.Sylania.Integration.Bingo.Presentation;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using UniRx;

namespace Garvotor.Sylania.Integration.Bingo
{
    /// <summary>
    /// Where bingo leads out of its card: a tile's question on the shared question screen, and back to
    /// the events lobby it is played from (home when events are off): after a won card the lobby completes its
    /// challenge, else it shows the event as it stands.
    /// </summary>
    public class BingoApplicationNavigator : BingoNavigatorGateway
    {
        private readonly Navigator navigator;
        private readonly FeatureChecker featureChecker;

        public BingoApplicationNavigator(Navigator navigator, FeatureChecker featureChecker)
        {
            this.navigator = navigator;
            this.featureChecker = featureChecker;
        }

        public IObservable<Unit> Exit(bool won)
        {
            return featureChecker.IsEventsFeatureEnabled()
                ? won
                    ? navigator.Navigate<UnityEventsLobbyView>(new EventsLobbyAdvanceBundle())
                    : navigator.Navigate<UnityEventsLobbyView>(new EventsLobbyIdleBundle())
                : navigator.Navigate<HomePresenter>(presenter => presenter.Present());
        }

        public void PresentQuestionOf(BingoCategory bingoCategory)
        {
            navigator.Navigate<QuestionPresenter>(presenter => presenter.Present(bingoCategory)).Subscribe();
        }
    }
}
