using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.Shared.Presentation.Navigation;

namespace Garvotor.Sylania.BattleMode.UnityDelivery.EndOfBattle
{
    /// <summary>
    /// Opens the end of battle modal with the finished battle.
    /// </summary>
    public class EndOfBattleBundle : ViewBundle<UnityEndOfBattleModal>
    {
        private readonly BattleGame battleGame;

        public EndOfBattleBundle(BattleGame battleGame)
        {
            this.battleGame = battleGame;
        }

        public void Apply(UnityEndOfBattleModal view)
        {
            view.Prepare(battleGame);
        }
    }
}
