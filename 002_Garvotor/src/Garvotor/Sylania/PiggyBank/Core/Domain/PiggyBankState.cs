/*
 * Holds an immutable snapshot of the piggy bank as the server sent it. It is built by
 * PiggyBankStateResponse.ToModel and has a plain getter for each field.
 */
namespace Garvotor.Sylania.PiggyBank.Core.Domain
{
    internal class PiggyBankState
    {
        private readonly int goldReward;
        private readonly int goldCapacity;
        private readonly int progressPercent;
        private readonly int milestone;
        private readonly string productId;

        internal PiggyBankState(int goldReward, int goldCapacity, int progressPercent, int milestone, string productId)
        {
            this.goldReward = goldReward;
            this.goldCapacity = goldCapacity;
            this.progressPercent = progressPercent;
            this.milestone = milestone;
            this.productId = productId;
        }
        
        internal int GetGoldReward()
        {
            return goldReward;
        }
        
        internal int GetGoldCapacity()
        {
            return goldCapacity;
        }
        
        internal string GetProductId()
        {
            return productId;
        }

        internal int GetProgressPercent()
        {
            return progressPercent;
        }

        internal int GetMilestone()
        {
            return milestone;
        }

        /// <summary>
        /// True only when milestone is exactly 3. The button presenter highlights the widget from
        /// this, and applies the same test to the stored milestone before the server replies.
        /// </summary>
        internal bool IsFullCapacity()
        {
            return milestone == 3;
        }
    }
}
