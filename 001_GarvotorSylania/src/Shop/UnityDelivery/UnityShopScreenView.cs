/*
 * Implements the shop screen in Unity: it starts hidden, shows or hides by toggling its
 * GameObject, spawns shop widgets from a prefab and passes stock counts to a stock bar.
 */
using UnityEngine;
using Garvotor.Sylania.Shop.Presentation;

namespace Garvotor.Sylania.Shop.UnityDelivery
{
    public class UnityShopScreenView : MonoBehaviour, ShopScreenView
    {
        [SerializeField] private StockBarWidget stockBarWidget;
        [SerializeField] private Transform shopContainer;
        [SerializeField] private UnityShopWidget shopPrefab;

        void Awake()
        {
            // Hiding on Awake keeps the screen inactive until something calls Show.
            Hide();
        }

        public virtual void Show()
        {
            gameObject.SetActive(true);
        }

        public virtual void Hide()
        {
            gameObject.SetActive(false);
        }

        public virtual ShopWidget GenerateShop()
        {
            // Each call creates a new instance parented to shopContainer and returns it as a
            // ShopWidget.
            return Instantiate(shopPrefab, shopContainer);
        }

        public virtual void UpdateStockBar(int extratimes, int bombs, int skips, int doubleguesses, int gold)
        {
            stockBarWidget.SetExtraTimes(extratimes);
            stockBarWidget.SetBombs(bombs);
            stockBarWidget.SetSkips(skips);
            stockBarWidget.SetDoubleGuesses(doubleguesses);
            stockBarWidget.SetGold(gold);
        }
    }
}
