/*
 * View contract that raises an event carrying a Category to show a question, and another event to
 * hide it.
 */
using System;
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.Bingo.Presentation
{
    public interface BingoQuestionView
    {
        event Action<Category> OnShowQuestion;
        event Action OnHide;
    }
}
