/*
 * Holds the currency amounts won; CollectReward builds one with an empty list when the API call
 * fails.
 */
using System.Collections.Generic;
using Garvotor.Sylania.Bingo.Core.Domain;

namespace Garvotor.Sylania.Bingo.Core {
    public class BingoRewards {
        public BingoRewards(List<BingoCurrencyAmount> bingoRewards) {
            Rewards = bingoRewards;
        }

        public List<BingoCurrencyAmount> Rewards { get; private set; }
    }
}
