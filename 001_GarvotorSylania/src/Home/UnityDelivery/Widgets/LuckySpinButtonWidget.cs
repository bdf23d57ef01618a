/*
 * Button contract with active, initial and locked states; the locked state takes the remaining
 * seconds.
 */
using System;

namespace Garvotor.Sylania.Home.UnityDelivery.Widgets
{
    public interface LuckySpinButtonWidget
    {
        event Action<bool> OnClick;
        void ShowActive();
        void ShowInitialState();
        void ShowLocked(int remainingSeconds);
    }
}
