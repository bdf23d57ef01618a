/*
 * Widget for one showdown challenge. Setup writes the target and reward text, and SetPrice
 * switches the play button between free and priced looks. The three ShowAs methods drive the
 * animator into one state and return a stream that completes when that state machine is exited.
 * Clicks on the play button are raised through OnPlayButtonClicked.
 */
using System;
using Garvotor.Sylania.Events.Core.Domain;
using Garvotor.Sylania.Events.Infrastructure.Providers;
using Garvotor.Translation;
using TMPro;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Events.UnityDelivery.Widgets
{
    public class UnityShowdownChallengeWidget : MonoBehaviour
    {
        /// <summary>
        /// These strings are both the animator bool parameter names and the values SetState
        /// compares against.
        /// </summary>
        private const string COMPLETED = "completed";
        private const string AVAILABLE = "available";
        private const string LOCKED = "locked";
        
        /// <summary>
        /// The empty default handler lets the click listener invoke the event without a null check,
        /// even when nothing has subscribed.
        /// </summary>
        public event Action OnPlayButtonClicked = () => { };
        
        [SerializeField] private TextMeshProUGUI availableTargetLabel;
        [SerializeField] private TextMeshProUGUI lockedTargetLabel;
        [SerializeField] private TextMeshProUGUI rewardLabel;
        [SerializeField] private Button playButton;
        [SerializeField] private GameObject playTextContainer;
        [SerializeField] private GameObject priceTextContainer;
        [SerializeField] private TextMeshProUGUI priceLabel;
        [SerializeField] private Image buttonBackground;
        [SerializeField] private Image goldIcon;
        [SerializeField] private Image ticketIcon;
        [SerializeField] private Color freeColor;
        [SerializeField] private Color priceColor;

        private Translator translator;
        private Animator animator;
        
        private void Awake() {
            playButton.onClick.AddListener(() => { OnPlayButtonClicked(); });
            translator = EventsConfigurationProvider.GetTranslator();
            animator = GetComponent<Animator>();
        }
        
        public void Setup(int targetScore, int reward)
        {
            rewardLabel.text = $"x{reward}";
             
            // The same translated text goes to both target labels, so the label is already correct
            // whichever state the animator shows.
            string label = translator.TranslateByPosition("TID_event_bingo_points", targetScore);
            lockedTargetLabel.text = label;
            availableTargetLabel.text = label;
        }

        public void SetPrice(Currency currency, int price) {
            // A price of 0 counts as free. For example, price 0 shows the play text with freeColor
            // and hides both icons, while 50 Gold shows "50" with priceColor and the gold icon.
            var isFree = price == 0;
            playTextContainer.SetActive(isFree);
            priceTextContainer.SetActive(!isFree);
            priceLabel.text = price.ToString();
            buttonBackground.color = isFree ? freeColor : priceColor;
            goldIcon.gameObject.SetActive(!isFree && currency == Currency.Gold);
            ticketIcon.gameObject.SetActive(!isFree && currency == Currency.Tickets);
        }

        public IObservable<Unit> ShowAsCompleted() {
            return SetState(COMPLETED);
        }
        
        public IObservable<Unit> ShowAsAvailable() {
            return SetState(AVAILABLE);
        }

        public IObservable<Unit> ShowAsLocked() {
            return SetState(LOCKED);
        }
        
        /// <summary>
        /// The stream is lazy, so the bools are set only on subscription. Exactly one of them is
        /// true, and the stream emits once on the first state machine exit and then completes. The
        /// animator controller must carry an ObservableStateMachineTrigger, because GetBehaviour
        /// returns null when it has none.
        /// </summary>
        private IObservable<Unit> SetState(string trigger) {
            return Observable.ReturnUnit()
                .DoOnSubscribe(() => {
                    animator.SetBool(COMPLETED, trigger == COMPLETED);
                    animator.SetBool(AVAILABLE, trigger == AVAILABLE);
                    animator.SetBool(LOCKED, trigger == LOCKED);
                })
                .Select(_ => animator.GetBehaviour<ObservableStateMachineTrigger>())
                .SelectMany(stateMachine => stateMachine.OnStateMachineExitAsObservable().AsUnitObservable())
                .First();
        }
    }
}
