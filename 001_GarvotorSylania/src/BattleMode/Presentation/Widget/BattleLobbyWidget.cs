/*
 * Pre-battle lobby panel: a play button that raises OnPlayButtonClick and can be disabled, a
 * minishop widget, and an Elo display that is either shown with a score or disabled.
 */
using System;
using Garvotor.Sylania.Minishop.Presentation;

namespace Garvotor.Sylania.BattleMode.Presentation.Widget
{
    public interface BattleLobbyWidget
    {
        event Action<bool> OnPlayButtonClick;

        void DisableButton();

        void EnableButton();

        MinishopWidget GetMinishopWidget();
        
        void ShowPlayerRatingElo(int score);
        void DisablePlayerRatingElo();
    }
}
