/*
 * Unity component that gets the promo module in Awake and runs it on every enable. Unity calls
 * Awake before the first OnEnable, so the module already exists when it runs.
 */
using Garvotor.Sylania.Shop.Infrastructure.Provider;

namespace UnityEngine
{
    public class UnityPromoOfferTrigger : MonoBehaviour
    {
        private IPromoOfferModule _promoOfferModule;
        
        private void Awake()
        {
            _promoOfferModule = ShopPresenterProvider.ProvidePromoOfferModule();
        }

        private void OnEnable()
        {
            _promoOfferModule.Execute();
        }
    }
}
