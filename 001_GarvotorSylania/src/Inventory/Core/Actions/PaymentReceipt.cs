namespace Garvotor.Sylania.Inventory.Core.Actions
{
    /// <summary>
    /// The outcome of paying for something: where it was paid from, what it cost and the balance
    /// read before paying.
    /// </summary>
    public class PaymentReceipt
    {
        public readonly PaymentFrom paymentFrom;
        public readonly int amount;
        public readonly int balance;

        private readonly bool success;

        public PaymentReceipt(PaymentFrom paymentFrom, int amount, int balance, bool success)
        {
            this.paymentFrom = paymentFrom;
            this.amount = amount;
            this.balance = balance;
            this.success = success;
        }

        public static PaymentReceipt PaymentSuccessfully(PaymentFrom paymentFrom)
        {
            return new PaymentReceipt(paymentFrom, 0, 0, true);
        }

        public static PaymentReceipt PaymentFailed(PaymentFrom paymentFrom)
        {
            return new PaymentReceipt(paymentFrom, 0, 0, false);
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
