/*
 * Passes the question of whether battle rules should be shown, and the fact that they were shown,
 * to the rules repository.
 */
using Garvotor.Sylania.BattleMode.Core.Domain;

namespace Garvotor.Sylania.BattleMode.Core {
    public class BattleRulesService {
        private readonly BattleRulesRepository battleRulesRepository;

        protected BattleRulesService() {
        }

        public BattleRulesService(BattleRulesRepository battleRulesRepository) {
            this.battleRulesRepository = battleRulesRepository;
        }

        public virtual bool ShouldShowRules() {
            return battleRulesRepository.ShouldShow();
        }

        /// <summary>
        /// Call after the rules are displayed so that the repository can update what
        /// ShouldShowRules returns.
        /// </summary>
        public virtual void RulesShown() {
            battleRulesRepository.RulesShown();
        }
    }
}
