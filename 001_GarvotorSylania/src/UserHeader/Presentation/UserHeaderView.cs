/*
 * Describes the user header: a settings click event, access to the profile and lives widgets, show
 * and hide, and setters for gold, Elo and whether Elo is active.
 */
using System;
using Garvotor.Sylania.Home.UnityDelivery.Widgets;
using Garvotor.Sylania.Inventory.Core.Presentation;

namespace Garvotor.Sylania.UserHeader.Presentation
{
    public interface UserHeaderView
    {
        event Action onSettingsButtonClick;
        UserProfileWidget GetUserLevelWidget();
        LivesCounterWidget GetLivesCounterWidget();
        void Hide();
        void Show();
        void SetGold(int gold);
        void SetElo(int elo);
        void SetEloActive(bool enable);
    }
}
