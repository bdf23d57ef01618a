/*
 * Records a password-reset metric, then asks the gateway to reset the password for the given
 * email, returning the gateway's result stream passed through PublishError with the injected
 * exception observer.
 */
using Garvotor.Sylania.Authentication.Core.Actions.Messages;
using Garvotor.Sylania.Authentication.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure;
using UniRx;
using System;

namespace Garvotor.Sylania.Authentication.Core.Actions
{
    public class ResetPassword
    {
        private readonly AuthenticationGateway authenticationGateway;
        private readonly Metrics metrics;
        private readonly IObserver<System.Exception> errorPublisher;

        protected ResetPassword() { }

        public ResetPassword(AuthenticationGateway authenticationGateway, Metrics metrics, IObserver<Exception> errorPublisher)
        {
            this.authenticationGateway = authenticationGateway;
            this.metrics = metrics;
            this.errorPublisher = errorPublisher;
        }

        public virtual IObservable<Authentication.Core.Actions.Messages.ResetPasswordResult> Execute(string email)
        {
            // The metric is recorded when Execute is called, before anyone subscribes, so it
            // counts requests whether or not the gateway call later succeeds.
            metrics.ResetPassword();
            return authenticationGateway.ResetPassword(email).PublishError(errorPublisher);
        }
    }
}
