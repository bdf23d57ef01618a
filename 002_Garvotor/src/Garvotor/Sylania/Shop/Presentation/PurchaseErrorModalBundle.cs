/*
 * Configures a purchase modal to show an error. It keeps the message from construction and passes
 * it to the widget's PrepareError when the bundle is applied.
 */
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shop.Presentation.Modal;

namespace Garvotor.Sylania.Shop.Presentation
{
    public class PurchaseErrorModalBundle : ViewBundle<PurchaseModalWidget>
    {
        private string message;

        public PurchaseErrorModalBundle(string message)
        {
            this.message = message;
        }

        public void Apply(PurchaseModalWidget view)
        {
            view.PrepareError(message);
        }
    }
}
