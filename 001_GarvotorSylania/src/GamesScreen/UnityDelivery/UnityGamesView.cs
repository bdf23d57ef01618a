/*
 * Unity view for the games screen that toggles its own panels (loading spinner, the willy object,
 * create-game layout, banner space), hands its serialized layouts and item prefab to whatever
 * drives it, and passes popups on to the classic-mode navigator. Awake wires the button and scroll
 * listeners, hides the view and fetches the navigator, so Show must be called to make it visible.
 * Setup should run before the create-game button is clicked, since the click plays a sound through
 * the injected player. RefreshDashboard is raised on every focus gain, and on a fast scroll at the
 * top edge only after scrolling has fully stopped; FixedUpdate and the scroll handler share
 * shouldRefresh for that.
 */
using System;
using Garvotor.Sylania.Ads.Core.Domain;
using Garvotor.Sylania.Ads.UnityDelivery;
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.ClassicMode.Infrastructure.Provider;
using Garvotor.Sylania.ClassicMode.Presentation.Navigation;
using Garvotor.Sylania.ClassicMode.UnityDelivery.Modals;
using Garvotor.Sylania.ClassicMode.UnityDelivery.Views;
using Garvotor.Sylania.GamesScreen.Presentation;
using Garvotor.Sylania.Home.Presentation;
using Garvotor.Sylania.Home.UnityDelivery.Widgets;
using Garvotor.Sylania.Shared.Presentation.CollapsableLayout;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Sylania.Shared.UnityDelivery.CollapsableLayout;
using Garvotor.Translation;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.GamesScreen.UnityDelivery
{

    /// <summary>
    /// Serves both as the games screen view and as the banner source, so the banner system reads
    /// its placement and visibility from here.
    /// </summary>
    public class UnityGamesView : MonoBehaviour, GamesView, BannerShower
    {
        [SerializeField] private UnitySocialWidget socialWidget;
        [SerializeField] private GameItemView gameItemViewPrefab;
        [SerializeField] private UnityCollapsableLayoutView myTurnLayout;
        [SerializeField] private UnityCollapsableLayoutView pendingApprovalLayout;
        [SerializeField] private UnityCollapsableLayoutView theirTurnLayout;
        [SerializeField] private UnityCollapsableLayoutView finishedLayout;
        [SerializeField] private GameObject willy;
        [SerializeField] private GameObject createGameLayout;
        [SerializeField] private GameObject miniLoading;
        [SerializeField] private ScrollRect scrollView;
        [SerializeField] private GameObject bannerSpace;
        [SerializeField] private Button createGameButton;
        [SerializeField] private AudioClip buttonSound;

        private SoundPlayer soundPlayer;
        /// <summary>
        /// Set by FixedUpdate once vertical velocity is exactly zero and cleared after a scroll
        /// refresh, so one fling raises at most one refresh.
        /// </summary>
        private bool shouldRefresh;

        public event Action RefreshDashboard;
        public event Action OnCreateGame;

        private ClassicModeNavigator classicModeNavigator;

        /// <summary>
        /// Configures the shared item prefab with the translator and keeps the sound player for the
        /// create-game click.
        /// </summary>
        public void Setup(Translator translator, SoundPlayer aSoundPlayer)
        {
            gameItemViewPrefab.Setup(translator);
            soundPlayer = aSoundPlayer;
        }

        void Awake()
        {
            createGameButton.onClick.AddListener(OnCreateGameClick);
            scrollView.onValueChanged.AddListener(OnScrollDownGames);
            // Starts the view inactive regardless of its state in the scene.
            Hide();
            classicModeNavigator = ClassicModeServiceProvider.ProvideClassicNavigator();
        }

        public virtual void Show()
        {
            // Clears any leftover loading indicator before the view becomes visible.
            HideMiniLoading();
            gameObject.SetActive(true);
        }

        public virtual void Hide()
        {
            gameObject.SetActive(false);
        }

        public virtual void ShowMiniLoading()
        {
            miniLoading.SetActive(true);
        }

        public virtual void HideMiniLoading()
        {
            miniLoading.SetActive(false);
        }

        public virtual void ShowWilly()
        {
            willy.SetActive(true);
        }

        public virtual void HideWilly()
        {
            willy.SetActive(false);
        }

        public virtual void ShowCrateGameButton()
        {
            createGameLayout.SetActive(true);
        }

        public virtual void HideCrateGameButton()
        {
            createGameLayout.SetActive(false);
        }

        public virtual void ShowGameInvitationPopup(long gameId, string inviterUsername,
            Action onAccept, Action onReject)
        {
            classicModeNavigator.NavigateToMatchInvitationPopup(gameId, inviterUsername, onAccept, onReject);
        }

        public virtual void ResetScrollPosition()
        {
            // In a Unity ScrollRect a normalized position of 1 is the top edge.
            scrollView.verticalNormalizedPosition = 1f;
        }

        private void OnScrollDownGames(Vector2 scrollViewValue)
        {
            // Needs the position at or past the top (elastic overscroll can exceed 1) and upward
            // speed above 800; for example y 1.0 with velocity 900 counts, while y 0.99 or
            // velocity exactly 800 does not.
            var isOnBottom = scrollViewValue.y >= 1 && scrollView.velocity.y > 800;
            if (!shouldRefresh || !isOnBottom)
            {
                return;
            }

            // The flag is cleared after raising, so further scroll events in the same motion are
            // ignored until FixedUpdate re-arms it.
            RefreshDashboard();
            shouldRefresh = false;
        }

        private void OnCreateGameClick()
        {
            soundPlayer.Play(buttonSound);
            OnCreateGame();
        }

        void FixedUpdate()
        {
            // Only re-arms, never disarms; exact equality means any residual inertia keeps it off
            // until the scroll fully stops.
            if (shouldRefresh == false)
                shouldRefresh = scrollView.velocity.y == 0;
        }

        void OnApplicationFocus(bool hasFocus)
        {
            // Every focus gain refreshes, independent of shouldRefresh.
            if (hasFocus == true)
                RefreshDashboard();
        }

        public SocialWidget GetSocialWidgetView()
        {
            return socialWidget;
        }

        public CollapsableLayoutView GetMyTurnLayout()
        {
            return myTurnLayout;
        }

        public CollapsableLayoutView GetPendingApprovalLayout()
        {
            return pendingApprovalLayout;
        }

        public CollapsableLayoutView GetTheirTurnLayout()
        {
            return theirTurnLayout;
        }

        public CollapsableLayoutView GetFinishedLayout()
        {
            return finishedLayout;
        }

        public GameItemView GetGameItemViewPrefab()
        {
            return gameItemViewPrefab;
        }

        public virtual void ToggleBannerSpace(bool isActive)
        {
            bannerSpace.SetActive(isActive);
        }

        public UniRx.IObservable<bool> ShouldShowBanner()
        {
            // Always emits true, so the banner is always wanted on this screen.
            return Observable.Return(true);
        }

        public BannerPlacementId GetPlacement()
        {
            return BannerPlacementId.GamesScreen;
        }

        public virtual void OpenEndOfGamePopup(GameSummary summary, bool fx,
            bool showReward, Action<long> onRematch, Action onClose)
        {
            // Forwards the arguments unchanged, in order, inside one bundle.
            classicModeNavigator.NavigateToEndOfGamePopup(new EndOfGameBundle(summary, fx, showReward,
                onRematch, onClose));
        }

        public virtual void ShowLimitReachedPopup()
        {
            // The callback passed to the navigator is empty, so this view does nothing in response
            // to that popup.
            classicModeNavigator.NavigateToLimitedReachedPopup(() =>
            {
                
            });
        }
    }
}
