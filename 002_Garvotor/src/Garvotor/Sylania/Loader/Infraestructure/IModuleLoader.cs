/*
 * LoadModuleIfNeeded takes a view Type and emits Unit through an observable.
 */
using UniRx;
using System;

namespace Garvotor.Sylania.Loader.Infraestructure
{
    public interface IModuleLoader
    {
        UniRx.IObservable<UniRx.Unit> LoadModuleIfNeeded(Type viewType);
    }
}
