/*
 * Shows a list of minishop items and raises an event carrying the item whose button was pressed.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.Minishop.Core.Domain;

namespace Garvotor.Sylania.Minishop.Presentation
{
    public interface MinishopWidget
    {
        event Action<MinishopItem> OnItemButtonPressed;
        void Show(List<MinishopItem> powerUps);
    }
}
