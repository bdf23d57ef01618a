/*
 * Holds a game state and a step until the board view is shown with this bundle. Show then calls
 * Apply, which passes both values to PrepareForBoardInMyTurn, and that method resumes the game in
 * the player's turn through the board presenter.
 */
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.ClassicMode.Core.Domain;
using Garvotor.Sylania.Shared.Presentation.Navigation;

namespace Garvotor.Sylania.ClassicMode.UnityDelivery.Views
{
    public class ClassicBoardInMyTurnBundle : ViewBundle<UnityBoardView>
    {
        private readonly GameState gameState;
        private readonly Step step;

        public ClassicBoardInMyTurnBundle(GameState gameState, Step step)
        {
            this.gameState = gameState;
            this.step = step;
        }

        public void Apply(UnityBoardView view)
        {
            view.PrepareForBoardInMyTurn(gameState, step);
        }
    }
}
