/*
 * Popup contract that shows a ProductDetails, hides, and raises OnPurchase.
 */
using System;
using Garvotor.Sylania.Shop.Domain;

namespace Garvotor.Sylania.Shop.Presentation.Modal
{
    public interface PurchaseConfirmationPromoPopup
    {
        void ShowProduct(ProductDetails product);
        void Hide();
        event Action OnPurchase;
    }
}
