/*
 * Builds BattleContentPresenter instances that share the player details, translator and scheduler
 * given once to the factory. Each presenter gets its own widget and the caller's Disposer, which
 * then owns the animation subscriptions that presenter starts.
 */
using Garvotor.Sylania.BattleMode.Shared;
using Garvotor.Translation;
using Garvotor.Utilities.Rx;
using UniRx;

namespace Garvotor.Sylania.BattleMode.Presentation.BattleContent {
    public class BattleContentPresenterFactory {
        private readonly BattlePlayerDetailsGateway playerDetails;
        private readonly Translator translator;
        private readonly IScheduler scheduler;

        protected BattleContentPresenterFactory() { }

        public BattleContentPresenterFactory(BattlePlayerDetailsGateway playerDetails, Translator translator,
            IScheduler scheduler = null) {
            this.playerDetails = playerDetails;
            this.translator = translator;
            // A null scheduler falls back to UniRx's default time-based scheduler, which then
            // drives the presenter's 0.2 s delays between category animations.
            this.scheduler = scheduler ?? Scheduler.DefaultSchedulers.TimeBasedOperations;
        }

        public virtual BattleContentPresenter Create(BattleContentWidget battleContentWidget,
            Disposer parentSubscriptions) {
            return new BattleContentPresenter(battleContentWidget, playerDetails, translator, parentSubscriptions,
                scheduler);
        }
    }
}
