/*
 * Opponent picker for a new game. It raises create, filter-text and random-opponent events,
 * instantiates a given number of opponent items, and selects or clears the random opponent and the
 * search text.
 */
using System;
using System.Collections.Generic;

namespace Garvotor.Sylania.ClassicMode.Presentation
{
    public interface GameCreationWidget
    {
        event Action<bool> OnCreateGame;
        event Action<string> OnFilter;
        event Action OnRandomOpponentSelected;

        void Show();
        void Hide();
        List<OponentWidgetItem> InstantiateOpponentItems(int amountOfItems);
        void SelectRandomOpponent();
        void DeselectRandomOpponent();
        void ResetSearchText();
    }
}
