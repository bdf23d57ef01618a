/*
 * Shows a view configured by a bundle, completing as a Unit observable.
 */
using UniRx;

namespace Garvotor.Sylania.Shared.Presentation.Navigation
{
    public interface Showable<T>
    {
        IObservable<Unit> Show(ViewBundle<T> viewBundle);
    }
}
