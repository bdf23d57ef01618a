/*
 * Carries a payment receipt and a boolean observer to the extra time popup. Apply passes both to
 * Prepare; the observer is the caller's own instance, so the popup reports its result straight to
 * it.
 */
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.ClassicMode.UnityDelivery.Modals;
using UniRx;

namespace Garvotor.Sylania.ClassicMode.UnityDelivery.Modals
{
    public class ExtraTimePopupViewBundle : ViewBundle<ExtraTimePopup>
    {
        private readonly PaymentReceipt paymentReceipt;
        private readonly IObserver<bool> observer;

        public ExtraTimePopupViewBundle(PaymentReceipt paymentReceipt, IObserver<bool> observer)
        {
            this.paymentReceipt = paymentReceipt;
            this.observer = observer;
        }

        public void Apply(ExtraTimePopup view)
        {
            view.Prepare(paymentReceipt, observer);
        }
    }
}
