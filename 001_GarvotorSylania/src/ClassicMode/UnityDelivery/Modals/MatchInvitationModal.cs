/*
 * Shows an incoming game invitation from another player, with accept, reject and close buttons.
 * Open stores the game id and the two callbacks and writes the translated invitation text. Accept
 * and reject each run their stored callback and then hide the modal, while close, and back through
 * OnBack, only hide it. The translator is fetched from ClassicModeConfigurationProvider in Awake,
 * so Open relies on Awake having run.
 */
using System;
using Garvotor.Sylania.ClassicMode.Infrastructure.Provider;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Utils;
using Garvotor.Translation;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.ClassicMode.UnityDelivery.Modals
{
    public class MatchInvitationModal : MonoBehaviour, BackAble, Hideable, Showable<MatchInvitationModal>
    {
        [SerializeField]
        private Button reject;
        [SerializeField]
        private Button accept;
        [SerializeField]
        private Button close;
        [SerializeField]
        private TextMeshProUGUI invitationText;

        private Action OnAccept;
        private Action OnReject;
        private long GameId { get; set; }
        
        private Translator translator;
        
        private void Awake()
        {
            // Hiding first keeps the modal invisible until Open or Show activates it.
            Hide();
            accept.onClick.AddListener(() => {
                    OnAccept();
                    Hide();
            });
            reject.onClick.AddListener(() => {
                    OnReject();
                    Hide();
                }
            );
            close.onClick.AddListener(Hide);
            
            translator = ClassicModeConfigurationProvider.ProvideTranslator();
        }

        public IObservable<Unit> Show(ViewBundle<MatchInvitationModal> viewBundle)
        {
            gameObject.SetActive(true);
            viewBundle.Apply(this);
            return Observable.ReturnUnit();
        }

        /// <summary>
        /// The callbacks replace any stored by an earlier Open and are called on each later accept
        /// or reject click.
        /// </summary>
        public virtual void Open(long gameId, string inviterUsername, Action onAccept, Action onReject)
        {
            GameId = gameId;
            OnAccept = onAccept;
            OnReject = onReject;
            
            // The username fills the positional argument of the TID_NEW_GAME_OPPONENT translation
            // key.
            invitationText.text = translator.TranslateByPosition("TID_NEW_GAME_OPPONENT", inviterUsername);
            
            gameObject.SetActive(true);
        }

        private void Hide()
        {
            gameObject.SetActive(false);
        }

        public Type GetViewType()
        {
            return typeof(MatchInvitationModal);
        }

        public void OnBack()
        {
            close.SimulateClick();
        }

        /// <summary>
        /// The explicit interface implementation exposes the private Hide to navigation code that
        /// holds this modal as a Hideable.
        /// </summary>
        void Hideable.Hide()
        {
            Hide();
        }
        
        public static MatchInvitationModalViewBundle GetBundle(long gameId, string inviterUsername, Action onAccept, Action onReject)
        {
            return new MatchInvitationModalViewBundle(gameId, inviterUsername, onAccept, onReject);
        }             

        public void Prepare(long gameId, string inviterUsername, Action onAccept, Action onReject)
        {
            Open(gameId, inviterUsername, onAccept, onReject);
        }
    }
}
