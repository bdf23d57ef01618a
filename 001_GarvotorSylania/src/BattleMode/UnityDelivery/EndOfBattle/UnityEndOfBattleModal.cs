/*
 * Drives the end-of-battle popup: Show stores a view bundle and activates the object, OnEnable
 * applies that bundle, and Load then fills the title, team rows, scores, sound and confetti from a
 * BattleProgress before opening the popup. Crown, rating and play-again sections are switched on
 * or off separately through their Show/Hide methods. Button clicks and the back action are raised
 * only as events (CloseButtonClicked, PlayAgainButtonClicked), while Close and PlayAgain do the
 * actual popup closing and navigation. Awake gathers the sound player, translator and navigator
 * from configuration providers and starts the object inactive.
 */
using System;
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.BattleMode.Infraestructure.Provider;
using Garvotor.Sylania.BattleMode.Presentation;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using Garvotor.Sylania.Utils;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.BattleMode.UnityDelivery.EndOfBattle
{
    public class UnityEndOfBattleModal : MonoBehaviour, EndOfBattleModal, BackAble, Hideable, Showable<UnityEndOfBattleModal>
    {
        [SerializeField] private PopupDisplayHandler popupDisplayHandler;

        [SerializeField] private TextMeshProUGUI title;
        [SerializeField] private TextMeshProUGUI subtitle;

        [SerializeField] private Button closeButton;
        [SerializeField] private Button playAgainButton;

        [SerializeField] private EndOfBattleTeamsWidget singles;
        [SerializeField] private EndOfBattleTeamsWidget doubles;

        [SerializeField] private AudioClip gameWonSound;
        [SerializeField] private AudioClip gameLostSound;
        [SerializeField] private EndOfBattleRewardsWidget rewards;
        [SerializeField] private EndOfBattleRewardsWidget rating;
        [SerializeField] private GameObject rewardsTitle;
        [SerializeField] private GameObject rewardsContainer;

        [SerializeField] private GameObject confettis;

        [SerializeField] private GameObject categoriesContainer;
        [SerializeField] private GameObject tieContainer;
        [SerializeField] private TextMeshProUGUI tiePlayerScore;
        [SerializeField] private TextMeshProUGUI tieOpponentScore;

        private Sylania.Shared.UnityDelivery.SoundPlayer soundPlayer;
        private Translation.Translator translator;
        private ViewBundle<UnityEndOfBattleModal> viewBundle;
        private BattleModeNavigatorGateway navigatorGateway;


        /// <summary>
        /// Each event starts with an empty handler, so raising it with no subscribers does not
        /// throw.
        /// </summary>
        public event Action<BattleGame> ViewOpened = battleGame => { };
        public event Action ViewClosed = () => { };
        public event Action PlayAgainButtonClicked = () => { };
        public event Action CloseButtonClicked = () => { };

        private void Awake()
        {
            BattleModePresenterProvider.For(this);

            soundPlayer = BattleModeConfigurationProvider.ProvideSoundPlayer();
            translator = BattleModeConfigurationProvider.ProvideTranslator();
            popupDisplayHandler.Setup(gameObject);
            // The buttons only raise events; whatever handles them decides whether to call Close
            // or PlayAgain.
            closeButton.onClick.AddListener(() => CloseButtonClicked());
            playAgainButton.onClick.AddListener(() => PlayAgainButtonClicked());

            gameObject.SetActive(false);

            navigatorGateway = BattleModeConfigurationProvider.ProvideNavigatorGateway();
        }

        /// <summary>
        /// Reads the bundle stored by Show, so the object has to be activated through Show for the
        /// bundle to be set.
        /// </summary>
        private void OnEnable() => viewBundle.Apply(this);

        private void OnDisable() => ViewClosed();

        public IObservable<Unit> Close()
        {
            // Navigation home is chained after the popup's close observable emits, so it runs once
            // per emission of that close sequence.
            return popupDisplayHandler.Close("close").SelectMany(_ => navigatorGateway.NavigateToHome());
        }

        public void PlayAgain() =>
            BattleModeServiceProvider.ProvideBattleNavigator().NavigateToLobby().Subscribe();

        /// <summary>
        /// The result section is chosen with expiry checked first, then score equality, then the
        /// per-category view. For example, a NO_RESULT game with scores 3 and 3 still hides both
        /// containers. Whatever the status, the sound and confetti follow the win check, so TIE and
        /// NO_RESULT get the lost sound and no confetti.
        /// </summary>
        public virtual IObservable<Unit> Load(BattleProgress battleProgress, bool isCheckmate)
        {
            ShowPlayAgain();
            SetTitleAndSub(battleProgress, isCheckmate);
            FillTeamsDetails(battleProgress);
            if (DidGameExpire(battleProgress.TeamStatus))
            {
                categoriesContainer.SetActive(false);
                tieContainer.SetActive(false);
            }
            else if (IsGameTied(battleProgress))
            {
                categoriesContainer.SetActive(false);
                tieContainer.SetActive(true);
                FillTieContainer(battleProgress);
            }
            else
            {
                // The container is activated before FillCategoriesScores because
                // GetComponentsInChildren skips inactive objects by default.
                categoriesContainer.SetActive(true);
                tieContainer.SetActive(false);
                FillCategoriesScores(battleProgress);
            }

            bool didPlayerWin = DidPlayerWin(battleProgress.TeamStatus);
            PlaySound(didPlayerWin);
            ToggleWinFx(didPlayerWin);

            return popupDisplayHandler.Open();
        }

        public void Hide() => gameObject.SetActive(false);

        public Type GetViewType() => typeof(UnityEndOfBattleModal);

        public virtual void ShowCrowns(int value)
        {
            // Calling this also reopens the whole rewards container, even if HideRewardsContainer
            // ran earlier.
            ShowRewardsContainer();
            rewardsTitle.gameObject.SetActive(true);
            rewards.gameObject.SetActive(true);
            rewards.Set(value);
        }

        public virtual void HideCrowns()
        {
            // Only the crown title and widget are hidden; the shared container stays visible for
            // the rating.
            rewardsTitle.gameObject.SetActive(false);
            rewards.gameObject.SetActive(false);
        }

        public virtual void ShowEloRating(int value)
        {
            ShowRewardsContainer();
            rating.gameObject.SetActive(true);
            rating.Set(value);
        }

        public virtual void HideEloRating() => rating.gameObject.SetActive(false);

        public virtual void HideRewardsContainer() => rewardsContainer.SetActive(false);

        private void ShowRewardsContainer() => rewardsContainer.SetActive(true);

        public virtual void ShowPlayAgain() => TogglePlayAgain(true);

        public virtual void HidePlayAgain() => TogglePlayAgain(false);

        /// <summary>
        /// Back goes through the close button's click, so it raises CloseButtonClicked just as
        /// tapping the button does.
        /// </summary>
        public void OnBack() => closeButton.SimulateClick();

        public static EndOfBattleBundle GetBundle(BattleGame battleGame) => new EndOfBattleBundle(battleGame);

        public IObservable<Unit> Show(ViewBundle<UnityEndOfBattleModal> viewBundle)
        {
            this.viewBundle = viewBundle;
            // The bundle is stored before activation because activating the object runs OnEnable,
            // which applies it.
            gameObject.SetActive(true);
            return Observable.ReturnUnit();
        }

        public void Prepare(BattleGame battleGame) => ViewOpened(battleGame);

        private void TogglePlayAgain(bool enabled)
        {
            // The button's parent is toggled, so anything else under that parent is shown or
            // hidden with it.
            playAgainButton.transform.parent.gameObject.SetActive(enabled);
        }

        private void FillTeamsDetails(BattleProgress battleProgress)
        {
            // Both widgets are hidden first so that only the one chosen next stays visible.
            // Doubles is used as soon as any team has two players.
            doubles.gameObject.SetActive(false);
            singles.gameObject.SetActive(false);

            var endOfBattleTeamsWidget = battleProgress.HasATeamWithTwoPlayers() ? doubles : singles;
            endOfBattleTeamsWidget.gameObject.SetActive(true);

            endOfBattleTeamsWidget.FillPlayersDetails
            (
                battleProgress.GetPlayer(),
                battleProgress.GetPartner(),
                battleProgress.GetFirstOpponent(),
                battleProgress.GetSecondOpponent()
            );

            // An expired game shows "-" against "-" instead of numeric scores.
            var playerScore = "-";
            var opponentScore = "-";
            if (!DidGameExpire(battleProgress.TeamStatus))
            {
                playerScore = battleProgress.PlayerTeamScore.ToString();
                opponentScore = battleProgress.OpponentTeamScore.ToString();
            }
            
            endOfBattleTeamsWidget.SetScore(playerScore, opponentScore);
        }

        private void FillCategoriesScores(BattleProgress battleProgress)
        {
            // Each CategoryScore child looks up its own team scores by its Key, so adding a
            // category only needs another child component.
            var scores = categoriesContainer.GetComponentsInChildren<CategoryScore>();

            foreach (var score in scores)
            {
                var playerScore = battleProgress.GetPlayerTeamScore(score.Key);
                var opponentScore = battleProgress.GetOpponentTeamScore(score.Key);

                score.SetScore(playerScore, opponentScore);
            }
        }

        private void FillTieContainer(BattleProgress battleProgress)
        {
            tiePlayerScore.text = battleProgress.GetPlayerTeamTotalScore().ToString();
            tieOpponentScore.text = battleProgress.GetOpponentTeamTotalScore().ToString();
        }

        private void PlaySound(bool win) => soundPlayer.Play(win ? gameWonSound : gameLostSound);

        private void ToggleWinFx(bool enable) => confettis.SetActive(enable);

        private void SetTitleAndSub(BattleProgress battleProgress, bool isCheckmate)
        {
            var status = battleProgress.TeamStatus;
            // Translations are uppercased after lookup, so the keys map to text in any case.
            title.text = Translate(GetTitleText(status, isCheckmate)).ToUpper();
            subtitle.text = Translate(GetSubtitleText(status, isCheckmate)).ToUpper();
        }

        private string Translate(string key) => translator.Translate(key);

        private static bool DidPlayerWin(TeamStatus status) => status.Equals(TeamStatus.WIN);
        
        private static bool DidGameExpire(TeamStatus status) => status.Equals(TeamStatus.NO_RESULT);

        private static bool IsGameTied(BattleProgress battleProgress) => battleProgress.PlayerTeamScore == battleProgress.OpponentTeamScore;

        private static string GetTitleText(TeamStatus teamStatus, bool isCheckmate)
        {
            var titles = new System.Collections.Generic.Dictionary<TeamStatus, string>
            {
                {TeamStatus.WIN, isCheckmate ? "TID_tower_duel_checkmate": "TID_bingo_you_won"},
                {TeamStatus.LOSE, isCheckmate ? "TID_tower_duel_checkmate": "TID_you_lost"},
                { TeamStatus.TIE, "TID_rush_game_tie"},
                { TeamStatus.NO_RESULT, "TID_game_expired_title"}
            };

            // The dictionary covers four statuses; the indexer throws KeyNotFoundException for any
            // other value. With checkmate, WIN and LOSE share the same title key, and the subtitle
            // is what tells them apart.
            return titles[teamStatus];
        }

        private static string GetSubtitleText(TeamStatus teamStatus, bool isCheckmate)
        {
            var subtitles = new System.Collections.Generic.Dictionary<TeamStatus, string>
            {
                { TeamStatus.WIN, isCheckmate ? "TID_checkmate_win_text" : "TID_won_text"},
                { TeamStatus.LOSE, isCheckmate ? "TID_checkmate_lost_text" : "TID_lost_text"},
                { TeamStatus.TIE, "TID_tie_text"},
                { TeamStatus.NO_RESULT, "TID_expired_text"}
            };

            return subtitles[teamStatus];
        }
    }
}
