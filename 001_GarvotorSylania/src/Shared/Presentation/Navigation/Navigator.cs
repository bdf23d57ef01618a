/*
 * Moves between screens in two ways. View bundles have view components loaded from resources and
 * cached by type, while presenters are looked up by type in the hideable context. Every navigation
 * first waits for the module that owns the view type to load. Navigate then hides everything in
 * the hideable context before showing, while NavigatePopUp leaves current screens visible. Views
 * created here that are hideable are added to the context, so later full navigations hide them
 * too. The HideableContext property must be set before navigating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Functional.Maybe;
using Garvotor.Collections;
using Garvotor.Sylania.Loader.Infraestructure;
using Garvotor.Sylania.Shared.UnityDelivery;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.Shared.Presentation.Navigation
{
	public class Navigator
	{
        private readonly IModuleLoader moduleLoader;
        private readonly Transform parent;
        private readonly IPrefabsMapper prefabsMapper;
        /// <summary>
        /// Created views keyed by their component type, one per type.
        /// </summary>
        private readonly Dictionary<Type, Component> views = new Dictionary<Type, Component>();

		public Navigator()
		{
		}

        public Navigator(IModuleLoader moduleLoader)
        {

            this.moduleLoader = moduleLoader;
        }

        /// <summary>
        /// Views shown through a bundle are made from their prefab (named by the prefabs mapper)
        /// under parent the first time, and kept for later navigations.
        /// </summary>
        public Navigator(IModuleLoader moduleLoader, Transform parent, IPrefabsMapper prefabsMapper)
        {
            this.moduleLoader = moduleLoader;
            this.parent = parent;
            this.prefabsMapper = prefabsMapper;
        }

        public HideableContext HideableContext { get; set; }

        public void RegisterPrefabs(Map<Type, string> prefabs)
        {
            // Needs the constructor that takes a prefabs mapper.
            prefabsMapper.RegisterPrefabs(prefabs);
        }

        /// <summary>
        /// Hides every screen, then shows the bundle's view with the bundle applied.
        /// </summary>
        public IObservable<Unit> Navigate<T>(ViewBundle<T> bundle) where T : Component, Showable<T>
        {
            return moduleLoader.LoadModuleIfNeeded(typeof(T))
                .Do(_ => HideAll())
                .SelectMany(_ => GetView<T>().Show(bundle));
        }

        /// <summary>
        /// Shows the bundle's view over the current screen.
        /// </summary>
        public IObservable<Unit> NavigatePopUp<T>(ViewBundle<T> bundle) where T : Component, Showable<T>
        {
            return moduleLoader.LoadModuleIfNeeded(typeof(T))
                .SelectMany(_ => GetView<T>().Show(bundle));
        }

        private T GetView<T>() where T : Component
        {
            Component view;
            // Unity's == treats destroyed objects as null, so a destroyed view is recreated from
            // its prefab.
            if (!views.TryGetValue(typeof(T), out view) || view == null)
            {
                var prefab = Resources.Load<T>(prefabsMapper.GetName<T>());
                var created = UnityEngine.Object.Instantiate(prefab, parent);
                view = created;
                views[typeof(T)] = view;
                var hideable = created as Hideable;
                if (hideable != null)
                {
                    HideableContext.Add(hideable);
                }
            }

            return (T) view;
        }

        public IObservable<Unit> Navigate<T>(Action<T> presentAction) where T : class, Hideable
	    {
	        // The presenter is fetched before the module loads; the context must already hold one
	        // whose concrete type is exactly T.
	        Hideable presenter = GetPresenter<T>();

            // The module to load is chosen by the presenter's view type.
            return moduleLoader.LoadModuleIfNeeded(presenter.GetViewType())
                .Do(_ => HideAll())
                .Do(_ => presentAction((T) presenter));
	    }
        
        public IObservable<Unit> NavigatePopUp<T>(Action<T> presentAction) where T : class, Hideable
        {
            Hideable presenter = GetPresenter<T>();
            
            return moduleLoader.LoadModuleIfNeeded(presenter.GetViewType())
                .Do(_ => presentAction((T) presenter));
        }

        void HideAll()
		{
		    // Hides every object in the context, including views registered by GetView.
		    this.HideableContext.GetAll().ForEach(presenter => presenter.Hide());
		}

		private Hideable GetPresenter<T>() where T : class, Hideable
		{
		    return this.HideableContext.Provide<T>().Value;
		}
	}

	public class ConstructionHideableContext : HideableContext
	{
	    private readonly Garvotor.Collections.Map<Type, Hideable> presentersByType;

	    public ConstructionHideableContext(List<Hideable> presenters)
	    {
	        // Presenters are keyed by runtime type; ToDictionary throws if two presenters share a
	        // concrete type.
	        presentersByType = Garvotor.Collections.Map.ToMap(
	            presenters.ToDictionary(delegate(Hideable presenter) { return presenter.GetType(); },
	                                              delegate(Hideable presenter) { return presenter; }));
	    }

	    public Maybe<T> Provide<T>() where T : class, Hideable
	    {
	        Type typeOfPresenter = typeof(T);
	        // Interfaces or base types are not matched, because lookup is by the exact type key.
	        return presentersByType.Get(typeOfPresenter).Select(presenter => (T) presenter);
	    }

	    public List<Hideable> GetAll()
	    {
	        return presentersByType.Keys().Select(key => presentersByType.Get(key).Value).ToList();
	    }

	    public void Add(Hideable hideable)
	    {
	        // Adding a second object of the same type replaces the first.
	        presentersByType.Put(hideable.GetType(), hideable);
	    }
	}
}
