/*
 * Declares the games-list screen contract that a presenter drives. It raises refresh and
 * create-game events, and receives a translator and sound player through Setup. It hands back four
 * collapsable layouts plus a game item prefab, so callers fill each section themselves. The
 * invitation popup takes accept and reject callbacks instead of returning a result.
 */
using System;
using Garvotor.Sylania.ClassicMode.UnityDelivery.Views;
using Garvotor.Sylania.Home.Presentation;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Presentation.CollapsableLayout;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Translation;

namespace Garvotor.Sylania.GamesScreen.Presentation
{
    public interface GamesView
    {
        event Action RefreshDashboard;
        event Action OnCreateGame;
        void Setup(Translator translator, SoundPlayer soundPlayer);
        void Show();
        void Hide();
        void ShowGameInvitationPopup(long gameId, string inviterUsername, Action OnAccept, Action OnReject);
        void ShowWilly();
        void HideWilly();
        void ShowMiniLoading();
        void HideMiniLoading();
        void ResetScrollPosition();
        SocialWidget GetSocialWidgetView();
        CollapsableLayoutView GetMyTurnLayout();
        CollapsableLayoutView GetPendingApprovalLayout();
        CollapsableLayoutView GetTheirTurnLayout();
        CollapsableLayoutView GetFinishedLayout();
        GameItemView GetGameItemViewPrefab();
        void ShowLimitReachedPopup();
    }
}
