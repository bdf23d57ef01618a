/*
 * Shows the end-of-bingo popup in either a won or a lost layout. Show stores a bundle and
 * activates the object. OnEnable then applies the bundle, whose Prepare call raises WonViewOpened
 * or LostViewOpened with the scores or rewards and the callbacks. ShowReward and ShowLost fill in
 * the layout and open the popup through the PopupDisplayHandler, and Close closes it. Awake routes
 * the try-again and close buttons to events and builds a BingoFinishPopUpPresenter around this
 * view.
 */
using Garvotor.Sylania.Bingo.Core;
using Garvotor.Sylania.Bingo.Core.Domain;
using Garvotor.Sylania.Bingo.Infrastructure;
using Garvotor.Sylania.Bingo.Presentation;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using Garvotor.Translation;
using ItemRequests.Core.Utils;
using Utils;
using System;
using System.Linq;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Bingo.UnityDelivery
{
    public class UnityBingoFinishPopUp : MonoBehaviour, Hideable, Showable<UnityBingoFinishPopUp>, BingoFinishPopUp
    {
        public event Action TryAgainClicked;
        public event Action ViewClosed;
        /// <summary>
        /// Both events start with an empty handler, so PrepareForWon and PrepareForLost can raise
        /// them before anyone subscribes.
        /// </summary>
        public event Action<BingoRewards, Action, Action> WonViewOpened = delegate { };
        public event Action<int, int, Action, Action> LostViewOpened = delegate { };

        [SerializeField]
        private TextMeshProUGUI amountText;

        [SerializeField]
        private GameObject wonTitle;

        [SerializeField]
        private GameObject lostTitle;

        [SerializeField]
        private PopupDisplayHandler popup;

        [SerializeField]
        private Button tryAgain;

        [SerializeField]
        private Button close;

        [SerializeField]
        private GameObject lostCharactersContainer;

        [SerializeField]
        private GameObject wonCharactersContainer;

        [SerializeField]
        private GameObject[] conffetis;

        [SerializeField]
        private AudioClip victorySound;

        [SerializeField]
        private GameObject wonContainer;
        [SerializeField]
        private GameObject lostContainer;

        [SerializeField]
        private GameObject buttonWonText;

        [SerializeField]
        private GameObject buttonLostText;

        [SerializeField]
        private TextMeshProUGUI playerScoreText;

        [SerializeField]
        private TextMeshProUGUI targetScoreText;

        private IObservable<Unit> feedbackAnimation;
        private BingoFinishPopUpPresenter bingoFinishPopUpPresenter;
        private ViewBundle<UnityBingoFinishPopUp> viewBundle;
        private Translator translator;
        private SoundPlayer soundPlayer;

        private void Awake()
        {
            // ShowReward uses this sound player to play the victory clip.
            soundPlayer = BingoConfigurationProvider.GetSoundPlayer();
            translator = BingoConfigurationProvider.GetTranslator();

            popup.Setup(gameObject);
            tryAgain.onClick.AddListener(() => TryAgainClicked());
            close.onClick.AddListener(() => ViewClosed());

            // The popup stays hidden until Show activates it, and Show supplies the bundle that
            // OnEnable needs.
            gameObject.SetActive(false);
            bingoFinishPopUpPresenter = new BingoFinishPopUpPresenter(this);
        }

        private void OnEnable()
        {
            // Dereferences viewBundle, so the bundle must be set before the object is enabled.
            // Re-enabling applies the last bundle again.
            viewBundle.Apply(this);
        }

        public IObservable<Unit> Show(ViewBundle<UnityBingoFinishPopUp> viewBundle)
        {
            // This must come first: SetActive(true) runs OnEnable, which applies this bundle.
            this.viewBundle = viewBundle;
            gameObject.SetActive(true);
            // Completes at once; ShowReward or ShowLost starts the popup's own opening later.
            return Observable.ReturnUnit();
        }

        /// <summary>
        /// Builds the bundle for a won outcome, to be passed to Show.
        /// </summary>
        public static BingoRewardBundle GetBundleForBingoWon(BingoRewards bingoReward, Action onTryAgain, Action onClose)
        {
            return new BingoRewardBundle(bingoReward, onTryAgain, onClose);
        }

        /// <summary>
        /// Builds the bundle for a lost outcome, to be passed to Show.
        /// </summary>
        public static BingoLostBundle GetBundleForBingoLost(int playerScore, int targetScore, Action onTryAgain, Action onClose)
        {
            return new BingoLostBundle(playerScore, targetScore, onTryAgain, onClose);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public IObservable<Unit> Close()
        {
            return popup.Close("close");
        }

        public void ShowLost(int playerScore, int targetScore)
        {
            // Switches to the lost layout, then fills the two score labels and opens the popup.
            ToggleEnabledContent(false);
            playerScoreText.text = playerScore.ToString();
            targetScoreText.text = targetScore.ToString();
            // Subscribing starts the opening; the result is not awaited.
            Show().Subscribe();
        }

        public void ShowReward(BingoRewards rewards)
        {
            soundPlayer.Play(victorySound);
            // Rewards must hold at least one entry, because First throws InvalidOperationException
            // on an empty sequence; only the first amount is displayed.
            BingoCurrencyAmount currencyAmount = rewards.Rewards.First();
            ToggleEnabledContent(true);
            amountText.text = currencyAmount.Amount.ToString();
            Show().Subscribe();
        }

        public Type GetViewType()
        {
            return typeof(UnityBingoFinishPopUp);
        }

        public void PrepareForWon(BingoRewards bingoReward, Action onTryAgain, Action onClose)
        {
            // Handlers receive the same rewards and callbacks that the bundle carried.
            WonViewOpened(bingoReward, onTryAgain, onClose);
        }

        public void PrepareForLost(int playerScore, int targetScore, Action onTryAgain, Action onClose)
        {
            LostViewOpened(playerScore, targetScore, onTryAgain, onClose);
        }

        /// <summary>
        /// Each won/lost pair is set to opposite states, so one of each pair is visible; confetti
        /// is active only on a win.
        /// </summary>
        private void ToggleEnabledContent(bool hasWon)
        {
            wonTitle.SetActive(hasWon);
            lostTitle.SetActive(!hasWon);
            wonContainer.SetActive(hasWon);
            lostContainer.SetActive(!hasWon);
            wonCharactersContainer.SetActive(hasWon);
            lostCharactersContainer.SetActive(!hasWon);
            buttonWonText.SetActive(hasWon);
            buttonLostText.SetActive(!hasWon);
            Debug.Log("====== Confetti: " + hasWon);
            conffetis.ForEach(confetti => confetti.SetActive(hasWon));
        }

        private IObservable<Unit> Show()
        {
            // Opens with an empty argument, whereas Close passes "close".
            return popup.Open(string.Empty);
        }
    }
}
