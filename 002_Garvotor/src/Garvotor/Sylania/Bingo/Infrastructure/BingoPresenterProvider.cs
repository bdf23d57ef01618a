using Garvotor.Sylania.Bingo.Presentation;
using Garvotor.Sylania.Bingo.UnityDelivery;

namespace Garvotor.Sylania.Bingo.Infrastructure
{
    public static class BingoPresenterProvider
    {
        /// <summary>
        /// Nothing is returned; the new presenter is only reachable through the references it
        /// keeps, such as from the view.
        /// </summary>
        public static void ProvideCardPresenter(UnityBingoCardView view, int lineCount)
        {
            new BingoCardPresenter(view,
                BingoActionProvider.ProvideGenerateCardAction(lineCount),
                BingoActionProvider.ProvideLoadInterstitialAction(),
                BingoActionProvider.ProvideShowInterstitialAction(),
                BingoActionProvider.ProvideCollectReward(),
                BingoActionProvider.ProvideRulesWereShown(),
                BingoActionProvider.ProvideRulesMarkAsShown(),
                BingoServiceProvider.ProvideBingoMetrics());
        }
    }
}
