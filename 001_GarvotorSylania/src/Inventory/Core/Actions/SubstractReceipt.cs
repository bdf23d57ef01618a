/*
 * Immutable result of a subtraction: the source it was taken from, the amount, the resulting
 * balance, and a success flag. The flag is exposed only through Succeed and Failed, which always
 * return opposite values.
 */
namespace Garvotor.Sylania.Inventory.Core.Actions
{
    public class SubstractReceipt
    {
        public readonly SubstractedFrom substractedFrom;
        public readonly int amount;
        public readonly int balance;

        private readonly bool success;

        public SubstractReceipt(SubstractedFrom substractedFrom, int amount, int balance, bool success)
        {
            this.substractedFrom = substractedFrom;
            this.amount = amount;
            this.balance = balance;
            this.success = success;
        }

        public bool Succeed()
        {
            return success;
        }

        public bool Failed()
        {
            return !success;
        }
    }
}
