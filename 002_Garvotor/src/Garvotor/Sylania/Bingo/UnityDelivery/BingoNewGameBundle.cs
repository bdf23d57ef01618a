/*
 * When the card view is shown with this bundle, Apply makes it raise OnNewGame through
 * PrepareForNewGame.
 */
using Garvotor.Sylania.Shared.Presentation.Navigation;

namespace Garvotor.Sylania.Bingo.UnityDelivery
{
    public class BingoNewGameBundle : ViewBundle<UnityBingoCardView>
    {
        public void Apply(UnityBingoCardView view)
        {
            view.PrepareForNewGame();
        }
    }
}
