/*
 * Fetches the player's game summaries from the classic-mode gateway, stores them in the summaries
 * repository, and refreshes the games badge from that stored data. Execute picks one of two
 * gateway calls depending on the feature checker. Each emitted list passes through UpdateServices
 * before subscribers see it. PublishError is given the injected error observer.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.ClassicMode.Core.Actions;
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.ClassicMode.Shared;
using Garvotor.Sylania.GamesScreen.Presentation.Services;
using Garvotor.Sylania.PowerUps.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using UniRx;

namespace Garvotor.Sylania.ClassicMode.Core.Actions
{
    public class RetrieveGameSummaries
    {
        private readonly ClassicModeGateway classicModeGateway;
        private readonly GameSummariesRepository gameSummariesRepository;
        private readonly GamesBadgeService gamesBadgeService;
        private readonly IObserver<Exception> errorPublisher;
        private readonly ClassicModeFeatureChecker featureChecker;

        protected RetrieveGameSummaries()
        {
        }

        public RetrieveGameSummaries(ClassicModeGateway classicModeGateway,
                                     GameSummariesRepository gameSummariesRepository,
                                     GamesBadgeService gamesBadgeService,
                                     IObserver<Exception> errorPublisher,
                                     ClassicModeFeatureChecker featureChecker)
        {
            this.classicModeGateway = classicModeGateway;
            this.gameSummariesRepository = gameSummariesRepository;
            this.gamesBadgeService = gamesBadgeService;
            this.errorPublisher = errorPublisher;
            this.featureChecker = featureChecker;
        }

        public virtual IObservable<List<GameSummary>> Execute()
        {
            // The flag is read on every call, so the gateway method can change between calls. In
            // both branches the same side effect and error handling are attached.
            return featureChecker.AreGameSummariesRetrievedWithoutQuestions()
                ? classicModeGateway.FindGameSummaries().Do(UpdateServices).PublishError(errorPublisher)
                : classicModeGateway.FindGameSummariesWithQuestions().Do(UpdateServices).PublishError(errorPublisher);
        }

        /// <summary>
        /// Save must run before GetInMyTurn, because the badge is built from the repository's newly
        /// saved map. In the other order, the badge would reflect the previous list.
        /// </summary>
        private void UpdateServices(List<GameSummary> summaries)
        {
            gameSummariesRepository.Save(summaries);
            gamesBadgeService.UpdateGamesInMyTurn(gameSummariesRepository.GetInMyTurn());
        }
    }
}
