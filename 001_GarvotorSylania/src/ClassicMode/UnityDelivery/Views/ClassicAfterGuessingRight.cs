/*
 * Holds a game state and a step until the board view is shown with this bundle. Show then calls
 * Apply, which passes both values to the view's after-guessing-right preparation, and that
 * preparation hands them on to the board presenter.
 */
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.ClassicMode.Core.Domain;
using Garvotor.Sylania.Shared.Presentation.Navigation;

namespace Garvotor.Sylania.ClassicMode.UnityDelivery.Views
{
    public class ClassicAfterGuessingRight : ViewBundle<UnityBoardView>
    {
        private readonly GameState gameState;
        private readonly Step step;

        public ClassicAfterGuessingRight(GameState gameState, Step step)
        {
            this.gameState = gameState;
            this.step = step;
        }

        public void Apply(UnityBoardView view)
        {
            view.PrepareAfterGuessingRight(gameState, step);
        }
    }
}
