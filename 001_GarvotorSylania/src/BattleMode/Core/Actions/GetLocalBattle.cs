/*
 * Reads the cached battle for a match mode synchronously from the repository, without contacting
 * the server. The Maybe is empty when nothing is stored for that mode.
 */
using Garvotor.Sylania.BattleMode.Core.Domain;
using Functional.Maybe;

namespace Garvotor.Sylania.BattleMode.Core.Actions
{
    public class GetLocalBattle
    {
        private readonly BattleRepository battleRepository;

        protected GetLocalBattle()
        {
            // for mocking
        }

        public GetLocalBattle(BattleRepository battleRepository)
        {
            this.battleRepository = battleRepository;
        }

        public virtual Maybe<BattleGame> Execute(BattleMatchMode battleMatchMode)
        {
            return battleRepository.Get(battleMatchMode);
        }
    }
}
