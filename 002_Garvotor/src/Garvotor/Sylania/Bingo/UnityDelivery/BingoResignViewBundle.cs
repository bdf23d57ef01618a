/*
 * Carries the resign callback to the resign modal. When Show calls Apply, the modal stores the
 * action to run once the user confirms.
 */
using Garvotor.Sylania.Shared.Presentation.Navigation;
using System;

namespace Garvotor.Sylania.Bingo.UnityDelivery
{
    public class BingoResignViewBundle : ViewBundle<UnityBingoResignModal>
    {
        private readonly Action resignGame;
        
        public BingoResignViewBundle(Action resignGame)
        {
            this.resignGame = resignGame;
        }
        
        public void Apply(UnityBingoResignModal view)
        {
            view.Prepare(resignGame);
        }
    }
}
