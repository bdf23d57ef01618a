/*
 * Shows the battle rules as a popup modal with a per-player chances text, and reports user actions
 * to presentation code through events. Show stores the view bundle and activates the object.
 * Activation runs OnEnable, which applies that bundle. Load fills the text and opens the popup.
 * The close button and OnBack both raise CloseButtonClicked, and deactivation raises ViewClosed.
 */
using System;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Garvotor.Sylania.BattleMode.Infraestructure.Provider;
using Garvotor.Sylania.BattleMode.Presentation;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using Garvotor.Sylania.Utils;

namespace Garvotor.Sylania.BattleMode.UnityDelivery
{
    public class UnityBattleRulesModal : MonoBehaviour, BattleRulesModal, BackAble, Hideable, Showable<UnityBattleRulesModal>
    {
        [SerializeField] private Button closeButton;
        [SerializeField] private PopupDisplayHandler popupDisplayHandler;
        [SerializeField] private TextMeshProUGUI chancesText;
        
        private ViewBundle<UnityBattleRulesModal> viewBundle;
        

        /// <summary>
        /// Each event starts with an empty handler, so raising it with no subscribers does not hit
        /// a null delegate.
        /// </summary>
        public event Action CloseButtonClicked = () => { };
        public event Action<Action> ViewOpened = a => { };
        public event Action ViewClosed = () => { };
        
        private void Awake()
        {
            BattleModePresenterProvider.For(this);
            closeButton.onClick.AddListener(() => { CloseButtonClicked(); });
            // The modal starts inactive and becomes visible only when Show activates it. The popup
            // handler is set up with this same game object.
            gameObject.SetActive(false);
            popupDisplayHandler.Setup(gameObject);
        }

        private void OnEnable()
        {
            // Runs on every activation and applies whatever bundle Show stored last, so Show must
            // run before the object is enabled.
            viewBundle.Apply(this);
        }

        public virtual IObservable<Unit> Load(string chancesByPlayer)
        {
            chancesText.text = chancesByPlayer;
            return popupDisplayHandler.Open(string.Empty);
        }

        public IObservable<Unit> Close()
        {
            return popupDisplayHandler.Close("close");
        }
        
        private void OnDisable()
        {
            // Any deactivation raises ViewClosed, whether it comes from Hide or from something
            // else.
            ViewClosed();
        }

        public void OnBack()
        {
            // Back navigation goes through the close button, so both paths raise the same
            // CloseButtonClicked event.
            closeButton.SimulateClick();
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public Type GetViewType()
        {
            return typeof(UnityBattleRulesModal);
        }

        public IObservable<Unit> Show(ViewBundle<UnityBattleRulesModal> viewBundle)
        {
            // The bundle is stored before SetActive(true) because activating the object calls
            // OnEnable, which applies it right away.
            this.viewBundle = viewBundle;
            gameObject.SetActive(true);
            
            return Observable.ReturnUnit();
        }

        public void Prepare(Action onClose)
        {
            // Passes the close callback on to ViewOpened subscribers.
            ViewOpened(onClose);
        }

        public static BattleRulesBundle GetBundle(Action onClose)
        {
            return new BattleRulesBundle(onClose);
        }
    }
}
