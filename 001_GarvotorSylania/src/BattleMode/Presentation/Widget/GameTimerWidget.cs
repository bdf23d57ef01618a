/*
 * Timer display in whole seconds that raises OnShow and OnHide.
 */
using System;

namespace Garvotor.Sylania.BattleMode.Presentation.Widget
{
    public interface GameTimerWidget
    {
        event Action OnShow;
        event Action OnHide;

        void ShowTimer(int secondsLeft);
        void HideTimer();
    }
}
