/*
 * The Unity side of the lost-streak popup. Awake readies the popup display handler, forwards the
 * two buttons as events and registers with the presenter provider, and destruction raises
 * OnDispose. Show activates the object and lets the bundle fill the streak texts and raise OnOpen
 * with the challenge. It then returns the handler's open observable, so the texts are set before
 * the popup opens. Close goes through the same handler, while Hide only deactivates.
 */
using System;
using Garvotor.Sylania.Minishop.Presentation;
using Garvotor.Sylania.Minishop.UnityDelivery;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using Garvotor.Sylania.StreaksMode.Core.Domain;
using Garvotor.Sylania.StreaksMode.Infrastructure.Provider;
using Garvotor.Sylania.StreaksMode.Presentation.Modals;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.StreaksMode.UnityDelivery
{
    /// <summary>
    /// The popup of a lost streak: the streak reached against the one asked for, play again,
    /// close, and the power-ups minishop.
    /// </summary>
    public class UnityStreaksModeTryAgainModal : MonoBehaviour, StreaksModeTryAgainModal,
        Showable<UnityStreaksModeTryAgainModal>, Hideable
    {
        [SerializeField] private PopupDisplayHandler popupDisplayHandler;
        [SerializeField] private TextMeshProUGUI achievedStreakText;
        [SerializeField] private TextMeshProUGUI requiredStreakText;
        [SerializeField] private Button playButton;
        [SerializeField] private Button closeButton;
        [SerializeField] private UnityMinishopWidget minishopWidget;

        /// <summary>
        /// Events start with empty handlers, so raising them with no subscriber never throws.
        /// </summary>
        public event Action OnPlay = () => { };
        public event Action OnClose = () => { };
        public event Action OnDispose = () => { };
        public event Action<Challenge> OnOpen = challenge => { };

        private void Awake()
        {
            popupDisplayHandler.Setup(gameObject);
            playButton.onClick.AddListener(() => OnPlay());
            closeButton.onClick.AddListener(() => OnClose());
            StreaksModePresenterProvider.For(this);
        }

        private void OnDestroy()
        {
            // The only event tied to the object's lifetime rather than to a click or an opening.
            OnDispose();
        }

        public IObservable<Unit> Show(ViewBundle<UnityStreaksModeTryAgainModal> viewBundle)
        {
            gameObject.SetActive(true);
            viewBundle.Apply(this);
            return popupDisplayHandler.Open();
        }

        public void Prepare(int achievedStreak, int requiredStreak, Challenge challenge)
        {
            // For a streak of 3 against 5 the texts read 3 and 5. Both are written before OnOpen,
            // so its handlers find them filled.
            achievedStreakText.text = achievedStreak.ToString();
            requiredStreakText.text = requiredStreak.ToString();
            OnOpen(challenge);
        }

        public MinishopWidget GetMinishopWidget()
        {
            return minishopWidget;
        }

        public IObservable<Unit> Close()
        {
            return popupDisplayHandler.Close("close");
        }

        public void Hide()
        {
            // Unlike Close, this skips the display handler and raises no event.
            gameObject.SetActive(false);
        }

        public Type GetViewType()
        {
            return typeof(UnityStreaksModeTryAgainModal);
        }

        public static ViewBundle<UnityStreaksModeTryAgainModal> GetBundle(int achievedStreak, int requiredStreak,
            Challenge challenge)
        {
            // The bundle holds the three values until Show applies it, so creating it changes
            // nothing on screen.
            return new TryAgainBundle(achievedStreak, requiredStreak, challenge);
        }

        private class TryAgainBundle : ViewBundle<UnityStreaksModeTryAgainModal>
        {
            private readonly int achievedStreak;
            private readonly int requiredStreak;
            private readonly Challenge challenge;

            public TryAgainBundle(int achievedStreak, int requiredStreak, Challenge challenge)
            {
                this.achievedStreak = achievedStreak;
                this.requiredStreak = requiredStreak;
                this.challenge = challenge;
            }

            public void Apply(UnityStreaksModeTryAgainModal view)
            {
                view.Prepare(achievedStreak, requiredStreak, challenge);
            }
        }
    }
}
