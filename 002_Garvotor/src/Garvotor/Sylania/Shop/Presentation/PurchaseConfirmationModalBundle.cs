/*
 * Navigation bundle that, when applied to a purchase modal widget, prepares its confirmation view
 * and hands it the close action the caller supplied.
 */
using System;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shop.Presentation.Modal;

namespace Garvotor.Sylania.Shop.Presentation
{
    class PurchaseConfirmationModalBundle : ViewBundle<PurchaseModalWidget>
    {
        private readonly Action onClose;

        public PurchaseConfirmationModalBundle(Action onClose)
        {
            this.onClose = onClose;
        }
        
        public void Apply(PurchaseModalWidget view)
        {
            view.PrepareConfirmation(onClose);
        }
    }
}
