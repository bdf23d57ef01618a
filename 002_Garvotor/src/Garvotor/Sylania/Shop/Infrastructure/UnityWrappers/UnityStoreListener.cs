/*
 * Receives Unity IAP store callbacks and re-raises each one as a C# event, first wrapping the
 * controller, product or purchase arguments in this project's wrapper types. ProcessPurchase
 * returns whatever the OnProcessPurchase handler decides, which tells the store whether the
 * purchase is complete or still pending.
 */
using System;
using UnityEngine.Purchasing;

namespace Garvotor.Sylania.Shop.Infrastructure.UnityWrappers
{
    public class UnityStoreListener : IStoreListener
    {
        public event Action<UnityStoreController, IExtensionProvider> OnInitializedEvent;
        public event Action<InitializationFailureReason> OnInitializeFailedEvent;
        public event Action<UnityProduct, PurchaseFailureReason> OnPurchaseFailedEvent;
        public event Func<UnityPurchaseEventArgs, PurchaseProcessingResult> OnProcessPurchase;

        public void OnInitialized(IStoreController controller, IExtensionProvider extensionsProvider)
        {
            // A UnityStoreController exists only from this point, after initialization has
            // succeeded.
            OnInitializedEvent(new UnityStoreController(controller), extensionsProvider);
        }

        public void OnInitializeFailed(InitializationFailureReason errorReason)
        {
            OnInitializeFailedEvent(errorReason);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs eventArgs)
        {
            return OnProcessPurchase(new UnityPurchaseEventArgs(eventArgs));
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            OnPurchaseFailedEvent(new UnityProduct(product), failureReason);
        }
    }
}
