/*
 * Declines a game invitation through the classic-mode gateway and passes the resulting stream
 * through PublishError with the injected error observer.
 */
using System;
using Garvotor.Sylania.PowerUps.Core.Domain;
using UniRx;
using Garvotor.Sylania.Shared.Core;

namespace Garvotor.Sylania.ClassicMode.Core.Actions
{
    public class RejectGameInvitation
    {
        private readonly ClassicModeGateway classicModeGateway;
        private readonly IObserver<Exception> errorPublisher;

        /// <summary>
        /// Leaves both fields null, and the base Execute uses the gateway.
        /// </summary>
        protected RejectGameInvitation()
        {
        }

        public RejectGameInvitation(ClassicModeGateway classicModeGateway,
            IObserver<Exception> errorPublisher)
        {
            this.classicModeGateway = classicModeGateway;
            this.errorPublisher = errorPublisher;
        }

        public virtual IObservable<Unit> Execute(long gameId)
        {
            return classicModeGateway.RejectGameInvitation(gameId).PublishError(errorPublisher);
        }
    }
}
