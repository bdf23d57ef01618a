/*
 * Carries no data; when the board view is shown with it, Apply starts game creation through the
 * view's presenter.
 */
using Garvotor.Sylania.Shared.Presentation.Navigation;

namespace Garvotor.Sylania.ClassicMode.UnityDelivery.Views
{
    public class ClassicGameStartBundle : ViewBundle<UnityBoardView>
    {
        public void Apply(UnityBoardView view)
        {
            view.PrepareForStartGame();
        }
    }
}
