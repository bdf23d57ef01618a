/*
 * Shows the crown limit reached popup and takes an onOk callback.
 */
using System;

namespace Garvotor.Sylania.ClassicMode.Presentation.Modals
{
    public interface CrownLimitReachedModal
    {
        void ShowLimitReached(Action onOk);
    }
}
