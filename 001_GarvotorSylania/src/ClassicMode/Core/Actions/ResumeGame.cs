/*
 * Fetches a game in the player's turn from the gateway, asking for image questions when the
 * feature flag is on.
 */
using System;
using UniRx;
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.PowerUps.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.ClassicMode.Shared;

namespace Garvotor.Sylania.ClassicMode.Core.Actions
{
    public class ResumeGame
    {
        private readonly ClassicModeGateway classicModeGateway;
        private readonly IObserver<Exception> errorPublisher;
        private readonly ClassicModeFeatureChecker featureChecker;

        protected ResumeGame()
        {
        }

        public ResumeGame(ClassicModeGateway classicModeGateway, IObserver<Exception> errorPublisher, ClassicModeFeatureChecker featureChecker)
        {
            this.classicModeGateway = classicModeGateway;
            this.errorPublisher = errorPublisher;
            this.featureChecker = featureChecker;
        }

        /// <summary>
        /// Makes the same gateway call as ExecuteWithoutPublishError, but also passes errors
        /// through PublishError with the injected observer.
        /// </summary>
        public virtual IObservable<GameInMyTurn> Execute(long gameId)
        {
            // The flag is read at call time, so a stream created earlier keeps the value it was
            // built with.
            var includeImages = featureChecker.IsImageQuestionsEnabled();
            return classicModeGateway.GetGameInMyTurn(gameId, includeImages)
                .PublishError(errorPublisher);
        }

        /// <summary>
        /// Skips PublishError and leaves error handling to the subscriber.
        /// </summary>
        public virtual IObservable<GameInMyTurn> ExecuteWithoutPublishError(long gameId)
        {
            var includeImages = featureChecker.IsImageQuestionsEnabled();

            return classicModeGateway.GetGameInMyTurn(gameId, includeImages);
        }
    }
}
