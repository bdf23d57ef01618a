/*
 * Answers a battle request with two merged streams: the battle already stored for the match mode
 * and whatever the wrapped refresh emits, so a subscriber can receive more than one value.
 */
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.BattleMode.Infraestructure;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.BattleMode.Core.Actions {
    public class RefreshBattleWithCache : RefreshBattle {
        private readonly BattleRepository battleRepository;
        private readonly RefreshBattle refreshBattle;

        protected RefreshBattleWithCache() {
        }

        public RefreshBattleWithCache(BattleRepository battleRepository, RefreshBattle refreshBattle) {
            this.battleRepository = battleRepository;
            this.refreshBattle = refreshBattle;
        }

        /// <summary>
        /// The stored battle is read once, when Execute is called, not when the result is
        /// subscribed to.
        /// </summary>
        public virtual IObservable<Maybe<BattleGame>> Execute(BattleMatchMode battleMatchMode) {
            return Observable.Merge(
                        Observable.Return(battleRepository.Get(battleMatchMode)),
                        refreshBattle.Execute(battleMatchMode)
                    );
        }
    }
}
