/*
 * Describes one stage marker set up with a required streak and crowns, marked pending, won or
 * selected, and animated.
 */
using UniRx;

namespace Garvotor.Sylania.StreaksMode.Presentation
{
    public interface StageWidget
    {
        void MarkAsPending();
        void MarkAsWon();
        void MarkAsSelected();
        void Setup(int requiredStreak, int crowns);
        IObservable<Unit> PlayWinAnimation();
        void PlayUnlockAnimation();
        void ShowWinVfx();
    }
}
