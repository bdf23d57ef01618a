/*
 * Resigning a friendly duel only clears the stored battle for the friendly team duel mode and
 * makes no remote call.
 */
using Garvotor.Sylania.BattleMode.Core.Domain;

namespace Garvotor.Sylania.BattleMode.Core.Actions {
    public class ResignFriendlyDuel {
        private readonly BattleRepository battleRepository;

        protected ResignFriendlyDuel() {
        }

        public ResignFriendlyDuel(BattleRepository battleRepository) {
            this.battleRepository = battleRepository;
        }

        public virtual void Execute() {
            battleRepository.Clear(BattleMatchMode.FRIENDLY_TEAM_DUEL);
        }
    }
}
