/*
 * Holds a game state, the next step and the character category just won until the board view is
 * shown with this bundle. Apply, called from the view's Show after the view is activated, passes
 * all three to PrepareAfterWinningACharacter, which forwards them to the board presenter.
 */
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.ClassicMode.Core.Domain;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Presentation.Navigation;

namespace Garvotor.Sylania.ClassicMode.UnityDelivery.Views
{
    public class ClassicAfterWinningACharacterBundle : ViewBundle<UnityBoardView>
    {
        private readonly GameState gameState;
        private readonly Step nextStep;
        private readonly Category character;

        public ClassicAfterWinningACharacterBundle(GameState gameState, Step nextStep, Category character)
        {
            this.gameState = gameState;
            this.nextStep = nextStep;
            this.character = character;
        }

        public void Apply(UnityBoardView view)
        {
            view.PrepareAfterWinningACharacter(gameState, nextStep, character);
        }
    }
}
