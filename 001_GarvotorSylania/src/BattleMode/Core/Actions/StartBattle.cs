/*
 * Starts a new duel in the current game language and prepares it for play. The server's new battle
 * is stored, one life is subtracted and a start metric is sent. The question service is then
 * refreshed for the same language before the battle reaches the subscriber. Errors in the chain go
 * through PublishError with the error observer.
 */
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.BattleMode.Shared;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using System;
using UniRx;

namespace Garvotor.Sylania.BattleMode.Core.Actions {
    public class StartBattle {
        private readonly BattleGateway gateway;
        private readonly BattleRepository battleRepository;
        private readonly IObserver<Exception> errorReporter;
        private readonly BattleQuestionServiceGateway questionService;
        private readonly BattleInventoryGateway inventoryGateway;
        private readonly GameLanguageService languageService;
        private readonly Metrics metrics;

        protected StartBattle() {
        }

        public StartBattle(BattleGateway gateway, BattleRepository battleRepository, IObserver<Exception> errorReporter, BattleQuestionServiceGateway questionService, BattleInventoryGateway inventoryGateway, GameLanguageService languageService, Metrics metrics) {
            this.gateway = gateway;
            this.battleRepository = battleRepository;
            this.errorReporter = errorReporter;
            this.questionService = questionService;
            this.inventoryGateway = inventoryGateway;
            this.languageService = languageService;
            this.metrics = metrics;
        }

        /// <summary>
        /// isTutorial only affects the metric that is sent.
        /// </summary>
        public virtual IObservable<BattleGame> Execute(bool isTutorial = false) {
            var language = languageService.GetGameLanguage();
            // The match mode is sent as the name of the DUEL enum value.
            return gateway.StartGame(language, BattleMatchMode.DUEL.ToString())
                          .Do(battleRepository.Put)
                          .Do(SubstractLife)
                          .Do((BattleGame battle) => metrics.BattleGameStarted(battle.BattleMatchMode, isTutorial))
                          .SelectMany(_ => questionService.Refresh(language),
                                     (battle, _) => battle)
                          .PublishError(errorReporter);
        }

        private void SubstractLife(BattleGame battleGame) {
            // The friendly flag lets the inventory treat lives spent in friendly team duels
            // differently.
            inventoryGateway.SubstractLifes(1, battleGame.IsFriendlyTeamDuel());
        }
    }
}
