/*
 * Adapts Unity IAP's store callbacks into C# events, wrapping the raw controller, product and
 * purchase arguments in the project's Unity* wrapper types before forwarding them. Each callback
 * invokes its event directly, so a handler must be attached before the store is initialized, or
 * the Invoke on a null event throws.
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
            OnInitializedEvent.Invoke(new UnityStoreController(controller), extensionsProvider);
        }
        
        public void OnInitializeFailed(InitializationFailureReason errorReason)
        {
            OnInitializeFailedEvent.Invoke(errorReason);
        }

        /// <summary>
        /// The subscribed Func's return value is handed back to Unity IAP, so that handler decides
        /// whether the purchase counts as complete or pending.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs eventArgs)
        {
            return OnProcessPurchase.Invoke(new UnityPurchaseEventArgs(eventArgs));
        }
        
        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            OnPurchaseFailedEvent.Invoke(new UnityProduct(product), failureReason);
        }
    }
}
