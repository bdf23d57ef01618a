/*
 * One opponent entry in a list. It is shown from a UserProfile and can be selected. OnClick passes
 * the item itself, so one handler can serve many items.
 */
using Garvotor.Sylania.Shared.Core;
using System;

namespace Garvotor.Sylania.ClassicMode.Presentation
{
    public interface OponentWidgetItem
    {
        event Action<OponentWidgetItem> OnClick;

        void Hide();

        void Show(UserProfile any);

        long GetUserId();

        void Select();

        void Deselect();
    }
}
