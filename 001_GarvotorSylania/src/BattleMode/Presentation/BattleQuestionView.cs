/*
 * Battle question screen events. OnStartAnswering carries the game, its progress and the category;
 * OnHide reports that the screen was hidden.
 */
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.Shared.Core.Domain;
using System;

namespace Garvotor.Sylania.BattleMode.Presentation
{
    public interface BattleQuestionView
    {
        event Action<BattleGame, BattleProgress, Category> OnStartAnswering;
        event Action OnHide;
    }
}
