/*
 * Abstract base for views managed by a navigator. It holds the Navigator that SetNavigator
 * assigns, and declares lifecycle entry points (load, appear, disappear, overlay shown and
 * dismissed, unload). It also declares methods to register extra callbacks for each of those
 * events and to clear them. HasNavigator reports whether a navigator is currently set.
 */
using System;
using UnityEngine;
using Navigator = Package.ViewNavigator.Domain.Navigator;

namespace ViewNavigator.Domain
{
    public abstract class View : MonoBehaviour
    {
        /// <summary>
        /// Protected so subclasses can drive navigation; null means the view is not attached to any
        /// navigator.
        /// </summary>
        protected Navigator navigator;

        public void SetNavigator(Navigator theNavigator)
        {
            navigator = theNavigator;
        }

        public bool HasNavigator()
        {
            return navigator != null;
        }

        public abstract void DoLoad();
        public abstract void DoAppear();
        public abstract void DoDisappear();
        public abstract void DoShownOverlay();
        public abstract void DoDismissedOverlay();
        public abstract void DoUnload();
        public abstract void DoOnLoad(Action<View> action);
        public abstract void DoOnUnLoad(Action<View> action);
        public abstract void DoOnAppear(Action<View> action);
        public abstract void DoOnDisappear(Action<View> action);
        public abstract void DoOnDismissOverlay(Action<View> action);
        public abstract void DoOnShowOverlay(Action<View> action);
        public abstract void ClearDoOnLoad();
        public abstract void ClearDoOnUnLoad();
        public abstract void ClearDoOnAppear();
        public abstract void ClearDoOnDisappear();
        public abstract void ClearDoOnDismissOverlay();
        public abstract void ClearDoOnShowOverlay();
        public abstract void ClearAllLifecycleSideEffect();
    }
}
