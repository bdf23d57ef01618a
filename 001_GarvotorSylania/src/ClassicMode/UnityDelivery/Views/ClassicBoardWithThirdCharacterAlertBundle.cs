/*
 * Holds a game state and a category until the board view is shown with this bundle. Apply, run by
 * the view's Show after the view is activated, passes both values to
 * PrepareBoardWithThirdCharacterAlert, which asks the board presenter to present the
 * third-character alert.
 */
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Presentation.Navigation;

namespace Garvotor.Sylania.ClassicMode.UnityDelivery.Views
{
    public class ClassicBoardWithThirdCharacterAlertBundle : ViewBundle<UnityBoardView>
    {
        private readonly GameState gameState;
        private readonly Category category;

        public ClassicBoardWithThirdCharacterAlertBundle(GameState gameState, Category category)
        {
            this.gameState = gameState;
            this.category = category;
        }

        public void Apply(UnityBoardView view)
        {
            view.PrepareBoardWithThirdCharacterAlert(gameState, category);
        }
    }
}
