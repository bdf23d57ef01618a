/*
 * Unity widget for the shop's stock bar. On each enable its presenter pushes the current counts of
 * four power-ups and gold. Power-up counts go to widgets together with an infinite flag, while
 * gold is written as plain text.
 */
using UnityEngine.UI;
using UniRx;
using UnityEngine.Events;
using Garvotor.Sylania.Shop.Presentation;

namespace Garvotor.Sylania.Shop.UnityDelivery
{
    public class UnityShopStockBarWidget : UnityEngine.MonoBehaviour, Presentation.StockBarWidget
    {
        [UnityEngine.SerializeField] ShopPowerUpWidget extraTimesAmountText;
        [UnityEngine.SerializeField] ShopPowerUpWidget bombsAmountText;
        [UnityEngine.SerializeField] ShopPowerUpWidget skipsAmountText;
        [UnityEngine.SerializeField] ShopPowerUpWidget doubleGuessesAmountText;
        [UnityEngine.SerializeField] TMPro.TextMeshProUGUI goldAmountText;

        private ShopStockBarWidgetPresenter stockBarWidgetPresenter;

        void Awake()
        {
            this.stockBarWidgetPresenter =
                Garvotor.Sylania.Shop.Infrastructure.Provider.ShopPresenterProvider.ProvideShopStockBarWidgetPresenter(this);
        }

        private void OnEnable()
        {
            stockBarWidgetPresenter.Present();
        }

        /// <summary>
        /// The infinite flag defaults to false and is passed through with the count, so the
        /// power-up widget decides how to show it.
        /// </summary>
        public void SetExtraTimes(int extraTimes, bool infinite = false)
        {
            extraTimesAmountText.Prepare(extraTimes, infinite);
        }

        public void SetBombs(int bombs, bool infinite = false)
        {
            bombsAmountText.Prepare(bombs, infinite);
        }

        public void SetSkips(int skips, bool infinite = false)
        {
            skipsAmountText.Prepare(skips, infinite);
        }

        public void SetDoubleGuesses(int doubleguesses, bool infinite = false)
        {
            doubleGuessesAmountText.Prepare(doubleguesses, infinite);
        }

        /// <summary>
        /// Gold has no infinite flag and is written as the integer's string, so 1200 displays as
        /// "1200".
        /// </summary>
        public void SetGold(int gold)
        {
            goldAmountText.text = gold.ToString();
        }
    }
}
