/*
 * Modal for choosing a battle category before playing. It raises ViewOpened with the game and the
 * category, and ViewClosed on close. Play and back clicks are exposed as observables.
 * NavigateToQuestion hands the game, its progress and the category to the question screen.
 */
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.Minishop.Presentation;
using Garvotor.Sylania.Shared.Core.Domain;
using System;
using UniRx;

namespace Garvotor.Sylania.BattleMode.Presentation.BattleCategory
{
    public interface BattleCategoryModal
    {
        event Action<BattleGame, Category> ViewOpened;
        event Action ViewClosed;

        MinishopWidget GetMinishopWidget();
        IObservable<Unit> OnPlayButtonClicked(Category category);
        IObservable<Unit> OnBackButtonClicked();
        void Close();

        void NavigateToQuestion(BattleGame battleGame, BattleProgress battleProgress, Category category);
    }
}
