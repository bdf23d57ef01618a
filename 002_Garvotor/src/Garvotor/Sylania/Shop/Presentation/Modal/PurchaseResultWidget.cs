/*
 * Result widget contract: Prepare takes a BuyProductResult and a button callback, and error or
 * success text is shown with its button text.
 */
using System;
using Garvotor.Sylania.Shop.Core.Domain;

namespace Garvotor.Sylania.Shop.Presentation.Modal
{
    public interface PurchaseResultWidget
    {
        void Prepare(BuyProductResult buyProductResult, Action onButtonClicked);
        void ShowError(string message, string buttonText);
        void ShowSuccessful(string message, string buttonText);
    }
}
