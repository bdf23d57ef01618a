/*
 * Bundle for the rules popup, which needs no setup, so Apply does nothing.
 */
using Garvotor.Sylania.Shared.Presentation.Navigation;

namespace Garvotor.Sylania.Bingo.UnityDelivery
{
    internal class BingoRulesViewBundle : ViewBundle<UnityBingoRulesPopup>
    {
        public void Apply(UnityBingoRulesPopup view)
        {}
    }
}
