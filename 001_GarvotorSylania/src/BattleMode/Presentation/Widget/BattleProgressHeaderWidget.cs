/*
 * Header showing the current category and the player's and opponent's scores. It raises OnShow and
 * OnHide.
 */
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.Shared.Core.Domain;
using System;

namespace Garvotor.Sylania.BattleMode.Presentation.Widget
{
    public interface BattleProgressHeaderWidget
    {
        event Action OnShow;
        event Action OnHide;

        void SetProgress(int playerScore, int opponentScore);
        void SetCategory(Category category);
    }
}
