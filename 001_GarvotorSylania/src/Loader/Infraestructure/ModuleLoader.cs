/*
 * Loads a game module on demand the first time one of its lazily instantiated views is needed,
 * showing a spinner meanwhile. Add registers each lazy view by its view type and attaches it to
 * every module listed. The constructor pre-creates an empty ModuleViews for each Module value, so
 * those lookups never miss. LoadModuleIfNeeded returns an immediate unit for unregistered or
 * already instantiated view types. Otherwise it loads the first module containing the view, which
 * instantiates every view of that module, not just the one requested.
 */
using System;
using Commons.Extensions;
using Garvotor.Collections;
using Garvotor.Sylania.Loader.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.Core;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.Loader.Infraestructure
{
    public class ModuleLoader : IModuleLoader
    {
        private readonly Map<Type, ILazyInitAsync> allViews = Map.Empty<Type, ILazyInitAsync>();
        private readonly Map<Module, ModuleViews> gameModules;
        private readonly SpinnerLoaderView spinnerLoaderView;

        public ModuleLoader(SpinnerLoaderView spinnerLoaderView)
        {
            this.spinnerLoaderView = spinnerLoaderView;
            gameModules = Map.Empty<Module, ModuleViews>();
            foreach (var value in EnumEx.GetValues<Module>())
            {
                gameModules.Put(value, new ModuleViews());
            }
        }

        public void Add(ILazyInitAsync view, Module[] modules)
        {
            allViews.Put(view.GetViewType(), view);
            modules.ForEach(module => gameModules[module].Add(view));
        }

        public UniRx.IObservable<Unit> LoadModuleIfNeeded(Type viewType)
        {
            if (!IsLazyView(viewType) || IsViewLoaded(viewType))
            {
                return Observable.ReturnUnit();
            }

            // A view registered with an empty module array matches no module, so the spinner wraps
            // an immediate unit.
            return Presentation.Loader.ShowLoading(
                GetModuleForView(viewType)
                    .SelectOrElse(module => module.Load(), Observable.ReturnUnit),
                spinnerLoaderView
            );
        }

        private bool IsViewLoaded(Type viewType)
        {
            return allViews[viewType].Instantiated;
        }

        private bool IsLazyView(Type viewType)
        {
            return allViews.ContainsKey(viewType);
        }

        private Functional.Maybe.Maybe<ModuleViews> GetModuleForView(Type viewType)
        {
            return gameModules.Values().FirstMaybe(module => module.ContainsView(viewType));
        }
    }
}
