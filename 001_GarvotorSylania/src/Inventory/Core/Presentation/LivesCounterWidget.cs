/*
 * View contract for the lives counter: shows a count, runs a countdown observable, shows a full
 * state and toggles infinite lives.
 */
using Garvotor.Translation;
using UniRx;

namespace Garvotor.Sylania.Inventory.Core.Presentation
{
    public interface LivesCounterWidget
    {
        void Show(int currentAmountOfLives);
        void Hide();
        IObservable<int> StartTimer(int seconds);
        void SetFull();
        void SetUp(Translator translator);
        void ToggleInfiniteLives(bool isActive);
    }
}
