/*
 * Loads, if needed, the module for a view type and signals completion.
 */
using System;
using UniRx;

namespace Garvotor.Sylania.Loader.Infraestructure
{
    public interface IModuleLoader
    {
        IObservable<Unit> LoadModuleIfNeeded(Type viewType);
    }
}
