using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Loader.Infraestructure;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.Shared.Presentation.Navigation
{
	public class Navigator
	{
        private readonly IModuleLoader moduleLoader;

		/// <summary>
		/// This constructor leaves moduleLoader null, so Navigate and NavigatePopUp can only be
		/// used on instances built with a loader.
		/// </summary>
		public Navigator()
		{
		}

        public Navigator(IModuleLoader moduleLoader)
        {

            this.moduleLoader = moduleLoader;
        }

        public PresenterContext PresenterContext { get; set; }

        /// <summary>
        /// The presenter's module is loaded first. Then every presenter is hidden, and only after
        /// that is the target presented, so it is not hidden along with the others.
        /// </summary>
        public IObservable<Unit> Navigate<T>(Action<T> presentAction) where T : Hideable
	    {
	        Hideable presenter = GetPresenter<T>();

            return moduleLoader.LoadModuleIfNeeded(presenter.GetViewType())
                .Do(_ => HideAll())
                .Do(_ => presentAction((T) presenter));
	    }
        
        /// <summary>
        /// This works like Navigate but without HideAll, so the popup is presented on top of the
        /// current screen.
        /// </summary>
        public IObservable<Unit> NavigatePopUp<T>(Action<T> presentAction) where T : Hideable
        {
            Hideable presenter = GetPresenter<T>();
            
            return moduleLoader.LoadModuleIfNeeded(presenter.GetViewType())
                .Do(_ => presentAction((T) presenter));
        }

        void HideAll()
		{
		    this.PresenterContext.GetAll().ForEach(presenter => presenter.Hide());
		}

		private Hideable GetPresenter<T>() where T : Hideable
		{
		    return this.PresenterContext.Provide<T>();
		}
	}

	class ConstructionPresenterContext : PresenterContext
	{
	    private readonly Garvotor.Collections.Map<Type, Hideable> presentersByType;

	    /// <summary>
	    /// Presenters are keyed by their concrete runtime type. Two presenters of the same type
	    /// make ToDictionary throw.
	    /// </summary>
	    public ConstructionPresenterContext(List<Hideable> presenters)
	    {
	        presentersByType = Garvotor.Collections.Map.ToMap(
	            presenters.ToDictionary(delegate(Hideable presenter) { return presenter.GetType(); },
	                                              delegate(Hideable presenter) { return presenter; }));
	    }

	    /// <summary>
	    /// The lookup uses typeof(T) exactly, so T must be the registered concrete type, not a base
	    /// type or interface.
	    /// </summary>
	    public T Provide<T>() where T : Hideable
	    {
	        Type typeOfPresenter = typeof(T);
	        return (T) presentersByType.Get(typeOfPresenter).Value;
	    }

	    public List<Hideable> GetAll()
	    {
	        return presentersByType.Keys().Select(key => presentersByType.Get(key).Value).ToList();
	    }
	}
}
