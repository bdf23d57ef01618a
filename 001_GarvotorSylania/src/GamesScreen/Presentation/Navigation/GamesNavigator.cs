/*
 * Turns each games screen choice into a navigation: it asks UnityBoardView for the bundle that
 * fits the case and returns the navigator's observable. A new game needs no state, a game in my
 * turn needs its state and current step, and a game in the opponent's turn needs only its state.
 */
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.ClassicMode.Core.Domain;
using Garvotor.Sylania.ClassicMode.UnityDelivery.Views;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using UniRx;

namespace Garvotor.Sylania.GamesScreen.Presentation.Navigation
{
    /// <summary>
    /// Where the games screen leads: a new classic game, or the board of a game in either turn.
    /// </summary>
    public class GamesNavigator
    {
        private readonly Navigator navigator;

        public GamesNavigator(Navigator navigator)
        {
            this.navigator = navigator;
        }

        public IObservable<Unit> OnClassicGameStart()
        {
            return navigator.Navigate(UnityBoardView.GetBundleForClassicGameStart());
        }

        public IObservable<Unit> OnOpenGameInMyTurn(GameState gameState, Step step)
        {
            return navigator.Navigate(UnityBoardView.GetBundleForClassicBoardInMyTurn(gameState, step));
        }

        public IObservable<Unit> OnOpenGameInOpponentTurn(GameState gameState)
        {
            return navigator.Navigate(UnityBoardView.GetBundleForOpponentInTurn(gameState));
        }
    }
}
