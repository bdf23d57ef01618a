/*
 * Holds a game state until the board view is shown with this bundle. Apply then passes it to
 * PrepareForBoardInOpponentTurn, which forwards it to the board presenter.
 */
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.Shared.Presentation.Navigation;

namespace Garvotor.Sylania.ClassicMode.UnityDelivery.Views
{
    public class ClassicOpponentInTurnBundle : ViewBundle<UnityBoardView>
    {
        private readonly GameState gameState;

        public ClassicOpponentInTurnBundle(GameState gameState)
        {
            this.gameState = gameState;
        }

        public void Apply(UnityBoardView view)
        {
            view.PrepareForBoardInOpponentTurn(gameState);
        }
    }
}
