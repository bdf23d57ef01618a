/*
 * Base MonoBehaviour view that implements View's lifecycle. Each Do method calls an overridable
 * hook, then every callback registered for that event in order of registration, passing the view.
 * Subscriptions added through RegisterLifeCycleSubscriptions live until the next disappear, when
 * they are disposed and a fresh container replaces them. The protected navigation helpers forward
 * to the navigator, so they need one to be set, and DoUnload clears it.
 */
using System;
using System.Collections.Generic;
using Utils;
using UniRx;
using ViewNavigator.Domain;
using Navigator = Package.ViewNavigator.Domain.Navigator;
using ITransition = Package.ViewNavigator.Domain.ITransition;

namespace ViewNavigator.Infrastructure.Behaviours
{
    public abstract class UnityView : View
    {
        /// <summary>
        /// Not readonly because DoDisappear replaces it: a disposed CompositeDisposable disposes
        /// anything added later, so each appearance needs a new one.
        /// </summary>
        private CompositeDisposable _compositeDisposable = new CompositeDisposable();
        /// <summary>
        /// One callback list per lifecycle event; the DoOn methods fill these lists and the Clear
        /// methods empty them.
        /// </summary>
        private readonly List<Action<View>> _doOnLoad = new List<Action<View>>();
        private readonly List<Action<View>> _doOnUnLoad = new List<Action<View>>();
        private readonly List<Action<View>> _doOnDismissOverlay = new List<Action<View>>();
        private readonly List<Action<View>> _doOnShowOverlay = new List<Action<View>>();
        private readonly List<Action<View>> _doOnAppear = new List<Action<View>>();
        private readonly List<Action<View>> _doOnDisappear = new List<Action<View>>();

        /// <summary>
        /// Public read access to the navigator set through SetNavigator; null before it is set and
        /// after DoUnload.
        /// </summary>
        public Navigator Navigator => navigator;

        public override void DoLoad()
        {
            DidLoad();
            // Subclass hook first, then registered callbacks in order; a callback that throws
            // stops the rest from running.
            _doOnLoad.ForEach(action => action(this));
        }

        protected virtual void DidShowOverlay()
        {
        }

        public override void DoShownOverlay()
        {
            DidShowOverlay();
            _doOnShowOverlay.ForEach(action => action(this));
        }

        protected virtual void DidDismissOverlay()
        {
        }

        protected virtual void DidLoad()
        {
        }

        public override void DoAppear()
        {
            DidAppear();
            _doOnAppear.ForEach(action => action(this));
        }

        protected virtual void DidAppear()
        {
        }

        public override void DoDisappear()
        {
            // Subscriptions are disposed before WillDisappear runs, so the hook and the disappear
            // callbacks no longer get events from them.
            DisposeSubscriptions();
            // Fresh container, so subscriptions registered later, for instance on the next appear,
            // stay alive instead of being disposed at once.
            _compositeDisposable = new CompositeDisposable();

            WillDisappear();
            _doOnDisappear.ForEach(action => action(this));
        }

        protected virtual void WillDisappear()
        {
        }

        public override void DoDismissedOverlay()
        {
            DidDismissOverlay();
            _doOnDismissOverlay.ForEach(action => action(this));
        }

        public override void DoUnload()
        {
            // Cleared before DidUnload and the unload callbacks run, so HasNavigator is false
            // inside them and the navigation helpers cannot be used there.
            navigator = null;
            DidUnload();
            _doOnUnLoad.ForEach(action => action(this));
        }

        protected virtual void DidUnload()
        {
        }

        protected void GoBack(ITransition transition = null)
        {
            navigator.PopView(transition);
        }

        protected void NavigateToRoot(ITransition transition = null)
        {
            navigator.PopToRootView(transition);
        }

        protected void DismissOverlay(ITransition transition = null)
        {
            // Runs the registered dismiss callbacks right after asking the navigator to dismiss,
            // without calling the DidDismissOverlay hook.
            navigator.DismissView(transition);
            _doOnDismissOverlay.ForEach(action => action(this));
        }

        protected void MakeMeRoot()
        {
            navigator.MakeCurrentViewRoot();
        }

        protected void PushView(View view, ITransition transition = null)
        {
            navigator.PushView(view, transition);
        }

        protected void PushOverlayView(View view, ITransition transition = null)
        {
            navigator.PushOverlayView(view, transition);
        }

        protected void RestartNavigation(View view, ITransition transition = null)
        {
            navigator.RestartNavigation(view, transition);
        }

        protected void ReplaceView(View view, ITransition transition = null)
        {
            navigator.ReplaceView(view, transition);
        }

        protected void RegisterLifeCycleSubscriptions(params IDisposable[] disposable)
        {
            // Each disposable goes into the current container and is disposed at the next
            // DoDisappear.
            disposable.ForEach(_compositeDisposable.Add);
        }

        private void DisposeSubscriptions()
        {
            if (!_compositeDisposable.IsDisposed)
            {
                _compositeDisposable.Dispose();
            }
        }

        public override void DoOnLoad(Action<View> action)
        {
            // Callbacks are appended without deduplication: adding the same action twice runs it
            // twice.
            _doOnLoad.Add(action);
        }

        public override void DoOnUnLoad(Action<View> action)
        {
            _doOnUnLoad.Add(action);
        }

        public override void DoOnAppear(Action<View> action)
        {
            _doOnAppear.Add(action);
        }

        public override void DoOnDisappear(Action<View> action)
        {
            _doOnDisappear.Add(action);
        }

        public override void DoOnDismissOverlay(Action<View> action)
        {
            _doOnDismissOverlay.Add(action);
        }

        public override void DoOnShowOverlay(Action<View> action)
        {
            _doOnShowOverlay.Add(action);
        }

        public override void ClearDoOnLoad()
        {
            _doOnLoad.Clear();
        }

        public override void ClearDoOnUnLoad()
        {
            _doOnUnLoad.Clear();
        }

        public override void ClearDoOnAppear()
        {
            _doOnAppear.Clear();
        }

        public override void ClearDoOnDisappear()
        {
            _doOnDisappear.Clear();
        }

        public override void ClearDoOnDismissOverlay()
        {
            _doOnDismissOverlay.Clear();
        }

        public override void ClearDoOnShowOverlay()
        {
            _doOnShowOverlay.Clear();
        }

        /// <summary>
        /// Empties all six callback lists; subscriptions held in the container are not affected.
        /// </summary>
        public override void ClearAllLifecycleSideEffect()
        {
            ClearDoOnLoad();
            ClearDoOnAppear();
            ClearDoOnUnLoad();
            ClearDoOnDisappear();
            ClearDoOnShowOverlay();
            ClearDoOnDismissOverlay();
        }
    }
}
