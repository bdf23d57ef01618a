/*
 * Manages a stack of views under one Unity game object, and is itself a View, so a navigator can
 * sit inside another navigator or inside a tab bar. Create, reached through Builder, makes the
 * game object, picks or builds the transitions and installs the root view, then leaves the object
 * inactive until StartNavigation loads and shows the root. Push, replace and overlay operations
 * add a view, link it to this navigator and run lifecycle calls around a transition. Pop and
 * dismiss share PopWithTransition, which sends a root-level back to the parent navigator or to a
 * callback. Lifecycle calls and hook registrations on the navigator go to whichever view is on
 * top.
 */
using System;
using System.Collections.Generic;
using Functional.Maybe;
using UniRx;
using UnityEngine;
using ViewNavigator.Domain;
using ViewNavigator.Utilities;


namespace Package.ViewNavigator.Domain
{
    public class Navigator : View
    {
        private float _width;
        private float _height;
        /// <summary>
        /// The top of the stack is the view being shown. Views below stay parented here but are
        /// deactivated after a push; under an overlay, the view below stays active.
        /// </summary>
        private readonly Stack<View> _viewStack = new Stack<View>();
        private ITransition _navigationTransition;
        private ITransition _overlayTransition;

        /// <summary>
        /// Reads the navigator field inherited from View; PopWithTransition uses the same field to
        /// send a root-level back upward.
        /// </summary>
        public Navigator Parent
        {
            get { return navigator; }
        }

        public static Builder WithRootView(View rootView)
        {
            return new Builder().RootView(rootView);
        }

        [Obsolete("Create is deprecated, please use WithRootView (Navigator builder) instead.")]
        public static Navigator Create(
            View rootView,
            RectTransform parentTransform = null,
            string name = "",
            ITransition defaultNavigationTransition = null,
            ITransition defaultOverlayTransition = null,
            Action doWhenBackOnEmptyStack = null,
            Transform overlayParentTransform = null)
        {
            // Without a parent transform, the navigator is placed under the shared canvas. The
            // canvas size is used either way when default transitions must be built.
            var canvasTransform = (RectTransform) ViewNavigatorUtilities.GetOrInstantiateCanvas().transform;
            var parent = parentTransform == null ? canvasTransform : parentTransform;

            var go = new GameObject(name + "Navigator", typeof(RectTransform));

            go.AddComponent<CanvasGroup>();


            // Passing false keeps the object's local position, rotation and scale instead of its
            // world values.
            go.transform.SetParent(parent, false);
            go.ScaleOne();
            go.Stretch();

            var unityNavigator = go.AddComponent<Navigator>();
            unityNavigator._overlayParentTransform = overlayParentTransform.ToMaybe();
            // Supplied transitions are kept only when both are present; otherwise defaults are
            // built from the canvas width and height with a 0.2 second duration.
            if (defaultOverlayTransition != null && defaultNavigationTransition != null)
            {
                unityNavigator._navigationTransition = defaultNavigationTransition;
                unityNavigator._overlayTransition = defaultOverlayTransition;
            }
            else
            {
                var sizeDelta = canvasTransform.sizeDelta;
                // The canvas size is read now and again after a 100 ms timer, and the second read
                // replaces the transitions built at once. For example, a canvas reading 800x600
                // now and 1080x1920 later ends with width 1080 for navigation and height 1920 for
                // overlays.
                Observable.Timer(TimeSpan.FromMilliseconds(100))
                    .Subscribe(_ =>
                    {
                        sizeDelta = canvasTransform.sizeDelta;
                        unityNavigator.ConfigureDefaultTransitions(sizeDelta.x, sizeDelta.y, 0.2f);
                    });
                unityNavigator.ConfigureDefaultTransitions(sizeDelta.x, sizeDelta.y, 0.2f);
            }

            // The root view is activated inside the navigator, but the navigator object is then
            // deactivated. Nothing shows and no DoLoad or DoAppear runs until StartNavigation.
            unityNavigator.SetRootView(rootView);
            go.SetActive(false);

            // A null callback keeps the field's empty default action, so a root-level back with no
            // parent calls that no-op.
            if (doWhenBackOnEmptyStack != null)
            {
                unityNavigator._doWhenBackOnEmptyStack = doWhenBackOnEmptyStack;
            }

            return unityNavigator;
        }

        private void SetRootView(View rootView)
        {
            // Pushes the root without running DoLoad or DoAppear; StartNavigation runs both later.
            _viewStack.Push(rootView);
            var rectTransform = rootView.transform;
            rectTransform.SetParent(transform);
            rectTransform.gameObject.ScaleOne();
            rootView.gameObject.Stretch();
            rootView.gameObject.SetActive(true);
            rootView.SetNavigator(this);
        }

        /// <summary>
        /// Forwards lifecycle calls to the top view only, so a nested navigator passes the events
        /// it receives on to its current screen.
        /// </summary>
        public override void DoLoad()
        {
            _viewStack.Peek().DoLoad();
        }

        public override void DoAppear()
        {
            _viewStack.Peek().DoAppear();
        }

        public override void DoDisappear()
        {
            View currentView = _viewStack.Peek();
            Debug.Log(currentView);
            _viewStack.Peek().DoDisappear();
        }

        public override void DoShownOverlay()
        {
            _viewStack.Peek().DoShownOverlay();
        }

        public override void DoDismissedOverlay()
        {
            _viewStack.Peek().DoDismissedOverlay();
        }


        public override void DoUnload()
        {
            // Only the top view is popped and unloaded. Clearing navigator drops the parent link,
            // and DetachChildren moves this object's remaining children out before the navigator
            // object is destroyed.
            View currentView = _viewStack.Pop();
            currentView.gameObject.SetActive(false);
            currentView.DoUnload();
            navigator = null;
            gameObject.transform.DetachChildren();
            Destroy(gameObject);
        }

        public void PushView(View view, ITransition transition = null)
        {
            // The check runs before any state changes, so a rejected view leaves the stack
            // untouched.
            if (view.HasNavigator())
                throw new InvalidOperationException("Cannot navigate to a view instance that already has a navigator");

            // The outgoing view stays on the stack beneath the new one. It gets DoDisappear now
            // and is deactivated only when the transition completes.
            var currentView = _viewStack.Peek();
            currentView.DoDisappear();

            var viewTransform = view.transform;
            viewTransform.SetParent(transform);
            viewTransform.gameObject.ScaleOne();
            view.gameObject.Stretch();
            _viewStack.Push(view);
            view.SetNavigator(this);
            // DoLoad runs before the transition starts. The view is activated in the transition's
            // start callback and receives DoAppear at completion.
            view.DoLoad();

            // A per-call transition overrides the default navigation transition for this push
            // only.
            var currentTransition = transition ?? _navigationTransition;

            currentTransition.In(currentView.gameObject, view.gameObject, () => { view.gameObject.SetActive(true); },
                () =>
                {
                    view.DoAppear();
                    currentView.gameObject.SetActive(false);
                });
        }


        public void RestartNavigation(View view, ITransition transition = null)
        {
            // Dropping everything below the current view first means the replace leaves the new
            // view as the only entry: [R, A, B] becomes [B], then [view].
            MakeCurrentViewRoot();
            ReplaceView(view, transition);
        }

        public void PopToRootView(ITransition transition = null)
        {
            // With only the root left there is nothing to pop, and neither the parent navigator
            // nor the empty-stack callback is involved.
            if (_viewStack.Count == 1)
            {
                return;
            }

            // The top view is set aside so the middle entries can be unloaded without animation,
            // then pushed back so PopView animates straight from it to the root. For example, [R,
            // A, B, C] with C on top unloads B and A, leaves [R, C], and PopView animates C out to
            // R.
            View nextView = _viewStack.Pop();

            while (_viewStack.Count > 1)
            {
                View currentView = _viewStack.Pop();
                currentView.transform.SetParent(null);
                currentView.DoDisappear();
                currentView.DoUnload();
            }

            _viewStack.Push(nextView);

            PopView(transition);
        }

        public void MakeCurrentViewRoot()
        {
            if (_viewStack.Count == 1)
            {
                return;
            }

            // Every view below the top is unparented, disappeared and unloaded with no transition;
            // the top view is left as it is and becomes the only entry.
            View currentView = _viewStack.Pop();
            while (_viewStack.Count > 0)
            {
                View previousView = _viewStack.Pop();
                previousView.transform.SetParent(null);
                previousView.DoDisappear();
                previousView.DoUnload();
            }

            _viewStack.Push(currentView);
        }

        public void Clear()
        {
            // Every view, the top included, is unloaded, leaving the stack empty. Stack Peek and
            // Pop throw InvalidOperationException while it is empty.
            while (_viewStack.Count > 0)
            {
                View currentView = _viewStack.Pop();
                currentView.transform.SetParent(null);
                currentView.DoDisappear();
                currentView.DoUnload();
            }
        }


        public void ReplaceView(View view, ITransition transition = null)
        {
            // Unlike PushView, the current view leaves the stack at once. Its DoUnload waits for
            // the transition's completion callback, after it has been deactivated.
            var currentTransition = transition ?? _navigationTransition;

            if (view.HasNavigator())
                throw new InvalidOperationException("Cannot navigate to a view instance that already has a navigator");

            var targetView = view.transform;
            var currentView = _viewStack.Pop();
            currentView.DoDisappear();

            targetView.SetParent(transform);
            view.gameObject.Stretch();
            view.gameObject.ScaleOne();
            _viewStack.Push(view);
            view.SetNavigator(this);
            view.DoLoad();

            currentTransition.In(currentView.gameObject, view.gameObject, () => { view.gameObject.SetActive(true); },
                () =>
                {
                    view.DoAppear();
                    currentView.gameObject.SetActive(false);
                    currentView.DoUnload();
                });
        }

        public void PopView(ITransition transition = null)
        {
            // The lambda only runs when PopWithTransition finds at least two stacked views.
            var currentTransition = transition ?? _navigationTransition;
            PopWithTransition((currentView, targetView) =>
            {
                var currentDetailGameobject = currentView.gameObject;
                var targetDetailGameObject = targetView.gameObject;
                // The target is reactivated at start because PushView deactivated it. On
                // completion, the popped view is hidden and unparented, the target gets DoAppear,
                // and then the popped view is unloaded.
                currentTransition.Out(currentDetailGameobject, targetDetailGameObject,
                    () => { targetDetailGameObject.SetActive(true); }, () =>
                    {
                        currentDetailGameobject.SetActive(false);
                        currentDetailGameobject.transform.SetParent(null);
                        targetView.DoAppear();
                        currentView.DoUnload();
                    });
            });
        }

        public void DismissView(ITransition transition = null)
        {
            // Counterpart of PushOverlayView; it defaults to the overlay transition.
            var currentTransition = transition ?? _overlayTransition;
            PopWithTransition((currentView, targetView) =>
            {
                var currentDetailGameobject = currentView.gameObject;
                var targetDetailGameObject = targetView.gameObject;
                // The start callback does nothing because the view under an overlay was never
                // deactivated. The target gets DoDismissedOverlay instead of DoAppear, matching
                // the DoShownOverlay it got when the overlay was pushed.
                currentTransition.Out(currentDetailGameobject, targetDetailGameObject, () => { }, () =>
                {
                    currentDetailGameobject.SetActive(false);
                    currentDetailGameobject.transform.SetParent(null);
                    currentView.DoUnload();
                    targetView.DoDismissedOverlay();
                });
            });
        }

        private void PopWithTransition(Action<View, View> transition)
        {
            switch (_viewStack.Count)
            {
                case 0:
                    throw new InvalidOperationException("Can't go back when stack is empty");
                case 1:
                    // A lone root cannot be popped here. A nested navigator asks its parent to
                    // PopView with the parent's default transition, even when DismissView started
                    // the call; a navigator without a parent runs the back-on-empty callback.
                    if (navigator != null)
                    {
                        navigator.PopView();
                    }
                    else
                    {
                        _doWhenBackOnEmptyStack();
                    }

                    break;
                default:
                    // The popped view gets DoDisappear before the transition begins; the new top
                    // is only peeked, so it stays on the stack.
                    View currentView = _viewStack.Pop();
                    currentView.DoDisappear();
                    View targetView = _viewStack.Peek();
                    transition(currentView, targetView);
                    break;
            }
        }


        /// <summary>
        /// Starts as an empty action, so the root-level back case has a callable default until it
        /// is replaced.
        /// </summary>
        private Action _doWhenBackOnEmptyStack = () => { };

        public void DoWhenBackOnEmptyStack(Action action)
        {
            _doWhenBackOnEmptyStack = action;
        }

        /// <summary>
        /// Set to 0.2 by ConfigureDefaultTransitions whenever Create builds the default
        /// transitions.
        /// </summary>
        private float _animationDuration = 1f;
        /// <summary>
        /// When it holds a value, overlays are parented there instead of under the navigator;
        /// Nothing means the navigator's own transform.
        /// </summary>
        private Maybe<Transform> _overlayParentTransform = Maybe<Transform>.Nothing;

        public void PushOverlayView(View view, ITransition transition = null)
        {
            var overlayTransition = transition ?? _overlayTransition;
            if (view.HasNavigator())
                throw new InvalidOperationException("Cannot navigate to a view instance that already has a navigator");
            // The current view stays on the stack and active beneath the overlay; it only receives
            // DoShownOverlay.
            var currentView = _viewStack.Peek();
            currentView.DoShownOverlay();
            var parentTransform = transform;

            var viewTransform = view.transform;
            viewTransform.SetParent(_overlayParentTransform.OrElse(parentTransform));
            view.gameObject.Stretch();
            view.gameObject.ScaleOne();
            _viewStack.Push(view);
            view.SetNavigator(this);
            view.DoLoad();

            // The transition gets null as its from object. DoAppear runs when the overlay's
            // transition completes.
            overlayTransition.In(null, view.gameObject, () => { view.gameObject.SetActive(true); }, view.DoAppear);
        }

        public void StartNavigation()
        {
            // Activates the navigator object that Create left inactive, then runs DoLoad and
            // DoAppear on the top view, which SetRootView skipped.
            View view = _viewStack.Peek();
            gameObject.SetActive(true);
            view.DoLoad();
            view.DoAppear();
        }

        public View CurrentView => _viewStack.Peek();

        /// <summary>
        /// Hook registrations and clears go to the view on top at the time of the call, not to
        /// views pushed later.
        /// </summary>
        public override void DoOnLoad(Action<View> action)
        {
            _viewStack.Peek().DoOnLoad(action);
        }

        public override void DoOnUnLoad(Action<View> action)
        {
            _viewStack.Peek().DoOnUnLoad(action);
        }

        public override void DoOnAppear(Action<View> action)
        {
            _viewStack.Peek().DoOnAppear(action);
        }

        public override void DoOnDisappear(Action<View> action)
        {
            _viewStack.Peek().DoOnDisappear(action);
        }

        public override void DoOnDismissOverlay(Action<View> action)
        {
            _viewStack.Peek().DoOnDismissOverlay(action);
        }

        public override void DoOnShowOverlay(Action<View> action)
        {
            _viewStack.Peek().DoOnShowOverlay(action);
        }

        public override void ClearDoOnLoad()
        {
            _viewStack.Peek().ClearDoOnLoad();
        }

        public override void ClearDoOnUnLoad()
        {
            _viewStack.Peek().ClearDoOnUnLoad();
        }

        public override void ClearDoOnAppear()
        {
            _viewStack.Peek().ClearDoOnAppear();
        }

        public override void ClearDoOnDisappear()
        {
            _viewStack.Peek().ClearDoOnDisappear();
        }

        public override void ClearDoOnDismissOverlay()
        {
            _viewStack.Peek().ClearDoOnDismissOverlay();
        }

        public override void ClearDoOnShowOverlay()
        {
            _viewStack.Peek().ClearDoOnShowOverlay();
        }

        public override void ClearAllLifecycleSideEffect()
        {
            _viewStack.Peek().ClearAllLifecycleSideEffect();
        }

        /// <summary>
        /// Navigation transitions use the width and overlay transitions use the height, with one
        /// shared duration. Each call replaces both transitions.
        /// </summary>
        private void ConfigureDefaultTransitions(float sizeDeltaX, float sizeDeltaY, float animationDuration)
        {
            _width = sizeDeltaX;
            _height = sizeDeltaY;
            _animationDuration = animationDuration;
            _navigationTransition = new DefaultNavigationTransition(_width, _animationDuration);
            _overlayTransition = new OverlayTransition(_height, _animationDuration);
        }
    }
}
