/*
 * Groups the lazy views of one module so they can be instantiated together. Load starts every
 * view's InstantiateAsync and zips the results into one unit that fires once each has emitted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Loader.UnityDelivery;
using UniRx;

namespace Garvotor.Sylania.Loader.Infraestructure
{
    public class ModuleViews
    {
        private readonly List<ILazyInitAsync> views;

        public ModuleViews(params ILazyInitAsync[] views)
        {
            this.views = new List<ILazyInitAsync>(views);
        }

        public void Add(ILazyInitAsync view)
        {
            this.views.Add(view);
        }

        public UniRx.IObservable<Unit> Load()
        {
            return Observable.Zip(views.Select(v => v.InstantiateAsync())).AsUnitObservable();
        }

        public bool ContainsView(Type viewType)
        {
            // Compares exact types, so a view registered under a base type does not match a
            // derived type.
            return views.Any(lazyView => lazyView.GetViewType() == viewType);
        }
    }
}
