/*
 * Stores a battle at construction and passes it to PrepareForResumedGame when the battle view's
 * Show applies the bundle; that method raises GameResumed.
 */
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.Shared.Presentation.Navigation;

namespace Garvotor.Sylania.BattleMode.UnityDelivery
{
    public class BattleResumedGameBundle : ViewBundle<UnityBattleModeView>
    {
        private readonly BattleGame game;

        public BattleResumedGameBundle(BattleGame game)
        {
            this.game = game;
        }
               
        public void Apply(UnityBattleModeView view)
        {
            view.PrepareForResumedGame(game);
        }
    }
}
