/*
 * Asks the A/B testing gateway to postulate the current user, passing whether they are new, and
 * returns the resulting ABTestingUser stream with PublishError attached to the injected error
 * observer.
 */
using System;
using Garvotor.Sylania.ABTesting.Core.Actions.Messages;
using Garvotor.Sylania.ABTesting.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using UniRx;

namespace Garvotor.Sylania.ABTesting.Core.Actions
{
    public class PostulateUser
    {
        private readonly ABTestingGateway abTestingGateway;

        private readonly IObserver<Exception> errorPublisher;

        /// <summary>
        /// Leaves both fields null, so a subclass built this way must override Execute.
        /// </summary>
        protected PostulateUser()
        {
        }

        public PostulateUser(ABTestingGateway abTestingGateway, IObserver<Exception> errorPublisher)
        {
            this.abTestingGateway = abTestingGateway;
            this.errorPublisher = errorPublisher;
        }

        public virtual IObservable<ABTestingUser> Execute(bool isNewUser)
        {
            return abTestingGateway.PostulateUser(isNewUser)
                .PublishError(errorPublisher);
        }
    }
}
