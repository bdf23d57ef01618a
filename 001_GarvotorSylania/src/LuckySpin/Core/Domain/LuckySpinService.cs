/*
 * Wraps the lucky-spin gateway so its results also drive the local spin count and its errors go to
 * a shared observer via PublishError. Each emitted claim counts one spin on the policy, and each
 * emitted configuration resets the count to zero. The count therefore restarts whenever the
 * configuration is fetched again.
 */
using Garvotor.Sylania.LuckySpin.Infraestructure;
using Garvotor.Sylania.Shared.Core;
using UniRx;

namespace Garvotor.Sylania.LuckySpin.Core.Domain
{
    public class LuckySpinService
    {
        private readonly LuckySpinGateway luckySpinGateway;
        private readonly LuckySpinSpinsAvailablePolicy luckySpinSpinsAvailablePolicy;
        private readonly IObserver<System.Exception> errorPublisher;

        /// <summary>
        /// Leaves every dependency null; the service methods work only on instances built with the
        /// public constructor or on overriding subclasses.
        /// </summary>
        protected LuckySpinService()
        {
        }

        public LuckySpinService(LuckySpinGateway luckySpinGateway, 
            LuckySpinSpinsAvailablePolicy luckySpinSpinsAvailablePolicy, 
            IObserver<System.Exception> errorPublisher)
        {
            this.luckySpinGateway = luckySpinGateway;
            this.luckySpinSpinsAvailablePolicy = luckySpinSpinsAvailablePolicy;
            this.errorPublisher = errorPublisher;
        }

        public virtual IObservable<LuckySpinClaim> ClaimPrize()
        {
            return luckySpinGateway.ClaimPrize().Do(_ => { luckySpinSpinsAvailablePolicy.Spin(); }).PublishError(errorPublisher);
        }

        public virtual IObservable<LuckySpinConfiguration> RetrieveConfiguration()
        {
            return luckySpinGateway.RetrieveConfiguration().Do(_ => { luckySpinSpinsAvailablePolicy.Reset(); }).PublishError(errorPublisher);
        }
    }
}
