/*
 * Offers another chance for a stage and streak, returning an observable bool, alongside prepare
 * and reset calls.
 */
using UniRx;

namespace Garvotor.Sylania.StreaksMode.Shared
{
    public interface StreaksAnotherChanceGateway
    {
        IObservable<bool> PresentAnotherChance(int currentStage, int currentStreak);
        void Prepare();
        void Reset();
    }
}
