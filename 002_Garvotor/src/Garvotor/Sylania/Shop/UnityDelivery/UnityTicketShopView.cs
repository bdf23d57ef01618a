/*
 * Unity view for a ticket shop that turns its buy and close button clicks into events and displays
 * a price and an amount. On Awake it wires the buttons, hands itself to ShopPresenterProvider,
 * then deactivates itself. Show stores a view bundle and reactivates the object, which makes
 * OnEnable apply that bundle to the view.
 */
using System;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shop.Infrastructure.Provider;
using Garvotor.Sylania.Shop.Presentation;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UniRx;
using Observable = UniRx.Observable;

namespace Garvotor.Sylania.Shop.UnityDelivery
{
    public class UnityTicketShopView : MonoBehaviour, Hideable, Showable<UnityTicketShopView>, TicketShopView
    {
        [SerializeField] public TextMeshProUGUI price;
        [SerializeField] public TextMeshProUGUI amount;
        [SerializeField] public Button BuyButton;
        [SerializeField] public Button CloseButton;
        
        /// <summary>
        /// The empty default handlers let the events be raised safely even when nothing has
        /// subscribed.
        /// </summary>
        public event Action<Action> ViewOpened = a => { };
        public event Action ViewClosed = () => { };
        public event Action BuyTicket = () => { };
        
        private ViewBundle<UnityTicketShopView> bundle;

        public void Awake()
        {
            BuyButton.onClick.AddListener(() => BuyTicket());
            CloseButton.onClick.AddListener(() => ViewClosed());
            CreatePresenter();
            Hide();
        }

        private void OnEnable()
        {
            bundle.Apply(this);
        }
        
        private void CreatePresenter()
        {
            ShopPresenterProvider.ProvideTicketShopPresenter(this);
        }
        
        public void Hide()
        {
            this.gameObject.SetActive(false);
        }

        public Type GetViewType()
        {
            return GetType();
        }
        
        public UniRx.IObservable<Unit> Show(ViewBundle<UnityTicketShopView> viewBundle)
        {
            // The bundle is assigned before activation because SetActive(true) runs OnEnable,
            // which calls Apply on it.
            bundle = viewBundle;
            gameObject.SetActive(true);
            
            // Show completes at once with a single Unit rather than waiting for anything.
            return Observable.ReturnUnit();
        }

        public void Prepare(Action onPurchaseSucceed)
        {
            ViewOpened(onPurchaseSucceed);
        } 
        public void SetAmount(int amount)
        {
            // For example, an amount of 3 is displayed as "x3".
            this.amount.text = "x" + amount;
        }

        public void SetPrice(string localizedPrice)
        {
            price.text = localizedPrice;
        }
    }
}
