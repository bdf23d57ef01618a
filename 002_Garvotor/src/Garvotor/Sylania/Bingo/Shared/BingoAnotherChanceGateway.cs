/*
 * PresentAnotherChance emits a bool through an observable; ResetPrice and RequestVideo take no
 * arguments and return nothing.
 */
using UniRx;

namespace Garvotor.Sylania.Bingo.Shared
{
    public interface BingoAnotherChanceGateway
    {
        IObservable<bool> PresentAnotherChance();

        void ResetPrice();

        void RequestVideo();
    }
}
