/*
 * Another-chance offer in classic mode. Prepare and ResetPrice are synchronous, and Present emits
 * a bool result.
 */
using UniRx;

namespace Garvotor.Sylania.ClassicMode.Shared
{
    public interface ClassicModeAnotherChanceGateway
    {
        IObservable<bool> Present();

        void Prepare();

        void ResetPrice();
    }
}
