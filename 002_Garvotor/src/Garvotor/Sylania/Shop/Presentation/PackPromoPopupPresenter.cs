/*
 * Drives the pack promo popup. Present forwards a promo to the view. Purchase buys the fixed
 * starter pack, then refreshes the shop catalogue before closing. The loader begun at the start of
 * a purchase stays up until the refresh emits, and only then is it ended and the popup hidden.
 */
using System;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shop.Core.Actions;
using Garvotor.Sylania.Shop.Core.Domain;
using Garvotor.Sylania.Shop.Services;
using UniRx;

namespace Garvotor.Sylania.Shop.Presentation
{
    public class PackPromoPopupPresenter
    {
        /// <summary>
        /// Same literal that FetchAvailableStarterPackPromo searches for, so the product bought is
        /// the one that was offered.
        /// </summary>
        private const string HeadStarterPackId = "head_start_pack";
        
        private readonly LoaderView loaderView;
        private readonly PackPromoPopup view;
        private readonly BuyProduct buyProduct;
        private readonly ShopService shopService;
        
        public PackPromoPopupPresenter(PackPromoPopup view, LoaderView loaderView, BuyProduct buyProduct, ShopService shopService)
        {
            this.view = view;
            this.loaderView = loaderView;
            this.buyProduct = buyProduct;
            this.shopService = shopService;
        }
        public virtual void Present(PackPromo packPromo)
        {
            view.Show(packPromo);
        }
        
        public void Purchase()
        {
            loaderView.Begin();
            buyProduct.Execute(HeadStarterPackId).Subscribe(_ => {OnPurchaseProcessed(); }) ;
        }

        void OnPurchaseProcessed()
        {
            shopService.RefreshConfiguredProducts().Subscribe(_ =>
            {
                loaderView.End();
                view.Hide();
            });
        }
    }
}
