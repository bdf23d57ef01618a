/*
 * Shows a message and emits Unit through an observable that callers can await.
 */
using UniRx;

namespace Garvotor.Sylania.Shared.Presentation.Toast
{
    public interface SylaniaMessage
    {
        IObservable<Unit> Show(string message);
    }
}
