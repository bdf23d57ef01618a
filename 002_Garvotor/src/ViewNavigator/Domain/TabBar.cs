/*
 * Presents several tab screens, each wrapped in its own inner Navigator inside viewContainer, with
 * one instantiated button per tab. On load it builds the navigators and buttons, checks that their
 * counts match and that defaultTab is in range, shows the default navigator and loads all of them.
 * Button clicks, subscribed on appear, fade from the current navigator to the chosen one. The
 * click handler and the fade callbacks share _isTransitioning and _currentInnerNavigator. Overlay
 * and disappear events go to the current inner navigator, and unload tears down every navigator
 * and button.
 */
using System.Collections.Generic;
using Package.ViewNavigator.Domain;
using UniRx;
using ViewNavigator.Utilities;
using ViewNavigator.Infrastructure.Behaviours;
using UnityEngine;

namespace ViewNavigator.Domain
    {
    public class TabBar : UnityView
    {
        /// <summary>
        /// Index into both tabViews and tabBarButtonsPrefabs; with the default of 2, fewer than
        /// three tabs makes loading throw.
        /// </summary>
        public int defaultTab = 2;
        public GameObject viewContainer;
        public GameObject tabBarButtonsContainer;
        public List<View> tabViews;
        public List<TabBarButton> tabBarButtonsPrefabs = null;

        /// <summary>
        /// Kept in tabViews order, so navigator i pairs with button i.
        /// </summary>
        private List<Package.ViewNavigator.Domain.Navigator> _innerNavigators = new List<Package.ViewNavigator.Domain.Navigator>();
        private Package.ViewNavigator.Domain.Navigator _currentInnerNavigator = null;

        private List<TabBarButton> _tabBarButtons = new List<TabBarButton>();
        private TabBarButton _currentTabBarButton = null;
        private readonly FadeTransition _transition = new FadeTransition(0.35f);
        /// <summary>
        /// Set while a fade runs; the fade's completion callback clears it.
        /// </summary>
        private bool _isTransitioning = false;

        protected override void DidLoad()
        {
            // Creation comes before validation because both checks compare the built lists. A
            // failed check throws after the navigators and buttons already exist.
            CreateInnerNavigators();
            CreateTabBarButtons();
            ValidateNumberOfTabBarButtonsAndViews();
            ValidateDefaultTabValueWithTabBarButtonsQuantity();
            StartDefaultNavigation();
            ActiveDefaultTabBarButton();
        }

        private void ActiveDefaultTabBarButton()
        {
            SetAsCurrentTabBarButton(_tabBarButtons[defaultTab]);
        }

        public Package.ViewNavigator.Domain.Navigator GetNavigatorFromTab(int index)
        {
            Debug.Log(_innerNavigators.Count);
            // Only the upper bound is checked here; a negative index reaches List's own
            // ArgumentOutOfRangeException.
            if (index >= _innerNavigators.Count)
                throw new System.Exception("Index " + index + " is greater than the number of TabBar Buttons");

            return _innerNavigators[index];
        }

        private void StartDefaultNavigation()
        {
            // Only the default navigator's object is activated; the others stay inactive as
            // Navigator.Create left them. Every navigator still gets DoLoad, which reaches its
            // root view.
            _currentInnerNavigator = _innerNavigators[defaultTab];
            _currentInnerNavigator.gameObject.SetActive(true);
            _innerNavigators.ForEach(innerNavigator =>
            {
                innerNavigator.DoLoad();
            });
        }

        private void ValidateDefaultTabValueWithTabBarButtonsQuantity()
        {
            if (defaultTab >= _tabBarButtons.Count)
                throw new System.Exception(
                    "The Default Tab you can to use is greater than the number of TabBar Buttons");
        }

        private void ValidateNumberOfTabBarButtonsAndViews()
        {
            if (_innerNavigators.Count != _tabBarButtons.Count)
                throw new System.Exception(
                    "The number of TabBar Buttons and Views defer. Quantity of TabBar Buttons must be exactly the same to Views.");
        }

        private void CreateInnerNavigators()
        {
            _currentInnerNavigator = null;
            _innerNavigators = new List<Package.ViewNavigator.Domain.Navigator>();
            foreach (var view in tabViews)
            {
                var innerNavigator = InstantiateView(view);
                _innerNavigators.Add(innerNavigator);
                // With the tab bar's own navigator as parent, a back at an inner root pops that
                // navigator instead of running the inner navigator's empty-stack callback.
                innerNavigator.SetNavigator(this.navigator);
            }
        }

        private void CreateTabBarButtons()
        {
            _tabBarButtons = new List<TabBarButton>();
            _currentTabBarButton = null;
            foreach (var tabBarButton in tabBarButtonsPrefabs)
            {
                TabBarButton instantiatedTabBarButton = InstantiateTabBarButtons(tabBarButton);
                _tabBarButtons.Add(instantiatedTabBarButton);
            }
        }

        Package.ViewNavigator.Domain.Navigator InstantiateView(View prefab)
        {
            // The view is instantiated under the shared canvas, then moved into viewContainer by
            // Navigator.Create. The unload hook destroys the view's game object when it is
            // unloaded.
            var viewInstance = Object.Instantiate(prefab, ViewNavigatorUtilities.GetOrInstantiateCanvas().transform);
            viewInstance.DoOnUnLoad(view => { Destroy(view.gameObject); });
            return Package.ViewNavigator.Domain.Navigator.Create(viewInstance, (RectTransform) viewContainer.transform);
        }

        private TabBarButton InstantiateTabBarButtons(TabBarButton prefab)
        {
            return Object.Instantiate(prefab, tabBarButtonsContainer.transform);
        }

        protected override void DidAppear()
        {
            RegisterTabBarButtons();
            _currentInnerNavigator.DoAppear();
            _currentTabBarButton.Activate();
        }

        private void RegisterTabBarButtons()
        {
            // selectedIndex copies the loop variable because a for loop shares one variable across
            // iterations, so every closure would otherwise see the final value. The prefab count
            // matches _tabBarButtons because one button is built per prefab.
            for (var index = 0; index < tabBarButtonsPrefabs.Count; index++)
            {
                var selectedIndex = index;

                var tabBarButton = _tabBarButtons[index];
                RegisterLifeCycleSubscriptions(tabBarButton.OnClick()
                    .Subscribe(_ => { NavigateToIndex(selectedIndex); }));
            }
        }

        private void NavigateToIndex(int index)
        {
            // Clicking the tab already shown, or any tab while a fade runs, does nothing.
            if (_isTransitioning || _currentInnerNavigator == _innerNavigators[index])
            {
                return;
            }

            // The button switches at the click, while the navigator switch waits for the fade to
            // end.
            SetAsCurrentTabBarButton(_tabBarButtons[index]);
            DoTransitionBetween(_currentInnerNavigator, _innerNavigators[index]);
        }

        void SetAsCurrentTabBarButton(TabBarButton tabBarButton)
        {
            if (_currentTabBarButton != null)
            {
                _currentTabBarButton.Deactivate();
            }

            _currentTabBarButton = tabBarButton;
            _currentTabBarButton.Activate();
        }

        private void DoTransitionBetween(Package.ViewNavigator.Domain.Navigator currentView,
            Package.ViewNavigator.Domain.Navigator targetView)
        {
            _isTransitioning = true;
            _transition.In(currentView.gameObject, targetView.gameObject,
                () =>
                {
                    // Activating the target at fade start keeps both navigators visible during the
                    // fade; the current one gets DoDisappear at the same moment.
                    targetView.gameObject.SetActive(true);
                    currentView.DoDisappear();
                },
                () =>
                {
                    currentView.gameObject.SetActive(false);
                    targetView.DoAppear();
                    // The current navigator changes only when the fade ends; clicks during the
                    // fade are ignored.
                    _currentInnerNavigator = targetView;
                    _isTransitioning = false;
                });
        }

        protected override void DidShowOverlay()
        {
            _currentInnerNavigator.DoShownOverlay();
        }

        protected override void DidDismissOverlay()
        {
            _currentInnerNavigator.DoDismissedOverlay();
        }

        protected override void WillDisappear()
        {
            _currentInnerNavigator.DoDisappear();
        }

        protected override void DidUnload()
        {
            // Each inner navigator's DoUnload unloads its top view and destroys the navigator
            // object; a root view also destroys itself through the hook added in InstantiateView.
            DestroyInnerNavigators();
            DestroyTabBarButtons();
        }

        private void DestroyInnerNavigators()
        {
            for (var index = 0; index < _innerNavigators.Count; index++)
            {
                _innerNavigators[index].DoUnload();
            }
        }

        void DestroyTabBarButtons()
        {
            for (var index = 0; index < _tabBarButtons.Count; index++)
            {
                Destroy(_tabBarButtons[index].gameObject);
            }
        }
    }
}
