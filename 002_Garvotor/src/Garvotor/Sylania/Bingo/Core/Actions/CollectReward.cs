/*
 * Fetches the bingo rewards from the API gateway. Any error on that stream becomes a rewards
 * object with an empty list, so subscribers receive one normal value instead of an error.
 */
using UniRx;

namespace Garvotor.Sylania.Bingo.Core.Actions {
    public class CollectReward {

        private readonly BingoApiGateway apiGateway;

        public CollectReward() {
        }

        public CollectReward(BingoApiGateway apiGateway) {
            this.apiGateway = apiGateway;
        }

        public virtual IObservable<BingoRewards> Execute()
        {
            return apiGateway.CollectReward()
                             .Catch((System.Exception exception) => {
                                 var emptyReward = new BingoRewards(new System.Collections.Generic.List<Garvotor.Sylania.Bingo.Core.Domain.BingoCurrencyAmount>());
                                 return Observable.Return(emptyReward);
                             });
        }
    }
}
