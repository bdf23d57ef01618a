/*
 * Battle rules modal. Load takes the chances per player as a string, and ViewOpened hands an
 * Action to its listener.
 */
using System;
using UniRx;

namespace Garvotor.Sylania.BattleMode.Presentation
{
    public interface BattleRulesModal
    {
        event Action CloseButtonClicked;
        event Action<Action> ViewOpened;
        event Action ViewClosed;

        IObservable<Unit> Load(string chancesByPlayer);
        IObservable<Unit> Close();
    }
}
