/*
 * Collects navigator settings through chained setters, each returning the same builder, and passes
 * them to Navigator.Create in Build. Nothing is checked until Build, which requires a root view
 * and uses the animation flag to choose which transitions to pass. The name defaults to empty and
 * animation defaults to on; all other settings stay null unless set.
 */
using System;
using UnityEngine;
using ViewNavigator.Domain;

namespace Package.ViewNavigator.Domain
{
    public class Builder
    {
        private View _rootView;
        private string _name = string.Empty;
        private bool _animated = true;
        private ITransition _defaultOverlayTransition;
        private ITransition _defaultNavigationTransition;
        private RectTransform _parentTransform;
        private Action _doWhenBackOnEmptyStack;
        private Transform _overlayParentTransform;

        public Builder RootView(View rootView)
        {
            _rootView = rootView;
            return this;
        }

        public Builder OverlayParentTransform(Transform overlayParentTransform)
        {
            _overlayParentTransform = overlayParentTransform;
            return this;
        }

        public Builder Name(string name)
        {
            _name = name;
            return this;
        }

        public Builder DefaultOverlayTransition(ITransition transition)
        {
            _defaultOverlayTransition = transition;
            return this;
        }

        public Builder DefaultNavigationTransition(ITransition transition)
        {
            _defaultNavigationTransition = transition;
            return this;
        }

        public Builder ParentTransform(RectTransform transform)
        {
            _parentTransform = transform;
            return this;
        }

        public Builder Animated(bool animated)
        {
            _animated = animated;
            return this;
        }

        public Builder DoWhenBackOnEmptyStack(Action action)
        {
            _doWhenBackOnEmptyStack = action;
            return this;
        }

        public Navigator Build()
        {
            // A missing root view is the only setting that makes Build throw; a null parent
            // transform is left for Navigator.Create to replace with the shared canvas.
            if (_rootView == null)
            {
                throw new Exception("Root view is expected");
            }

            if (_animated)
            {
                // Custom transitions are used only as a pair. If just one of the two was set, both
                // are passed as null and Navigator.Create builds its default transitions from the
                // canvas size.
                if (_defaultOverlayTransition != null && _defaultNavigationTransition != null)
                {
                    return Navigator.Create(_rootView, _parentTransform, _name, _defaultNavigationTransition,
                        _defaultOverlayTransition, _doWhenBackOnEmptyStack, _overlayParentTransform);
                }

                return Navigator.Create(_rootView, _parentTransform, _name, null, null, _doWhenBackOnEmptyStack,
                    _overlayParentTransform);
            }

            // With animation off, both transitions become EmptyTransition instances and any
            // transitions set on the builder are ignored.
            return Navigator.Create(_rootView, _parentTransform, _name, new EmptyTransition(), new EmptyTransition(),
                _doWhenBackOnEmptyStack, _overlayParentTransform);
        }
    }
}
