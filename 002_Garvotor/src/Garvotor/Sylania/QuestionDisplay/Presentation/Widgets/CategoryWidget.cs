/*
 * Category view contract that sets or clears the shown Category and raises show and hide events.
 */
using System;
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.QuestionDisplay.Presentation.Widgets
{
    public interface CategoryWidget
    {
        event Action OnShow;
        event Action OnHide;
        void SetCategory(Category category);
        void ClearCategory();
    }
}
