/*
 * Two bundles that make the card view raise OnResumeAfterCorrectAnswer or
 * OnResumeAfterIncorrectAnswer when it is shown. By then Show has already disabled the tile
 * buttons and reset the background colour.
 */
using Garvotor.Sylania.Shared.Presentation.Navigation;

namespace Garvotor.Sylania.Bingo.UnityDelivery
{
    public class BingoResumeAfterCorrectBundle : ViewBundle<UnityBingoCardView>
    {
        public void Apply(UnityBingoCardView view)
        {
            view.PrepareForResumingGameAfterCorrectAnswer();
        }
    }

    public class BingoResumeAfterIncorrectBundle : ViewBundle<UnityBingoCardView>
    {
        public void Apply(UnityBingoCardView view)
        {
            view.PrepareForResumingGameAfterIncorrectAnswer();
        }
    }
}
