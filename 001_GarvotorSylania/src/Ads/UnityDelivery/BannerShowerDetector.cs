/*
 * Watches the children of its GameObject each frame to find the front screen, then shows or hides
 * a banner according to that screen. The front screen's first component implementing BannerShower
 * supplies a stream of show/hide flags and a placement. The detector subscribes to that stream and
 * forwards to OnShow and OnHide, which callers assign. Banners appear only after StartShowing, and
 * pausing the app hides the banner while resuming re-reads the last front screen.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Sylania.Ads.Core.Domain;
using Functional.Maybe;
using UnityEngine.UI;
using UniRx;


namespace Garvotor.Sylania.Ads.UnityDelivery
{
    public class BannerShowerDetector : MonoBehaviour
    {
        /// <summary>
        /// These types are handed to ChildrenProvider as the blacklist when picking active
        /// children.
        /// </summary>
        private static readonly List<Type> blacklist = new List<Type>
        {
            typeof(SocialModulePopupContainer),
            typeof(Dock.UnityDelivery.UnityDockWidget),
            typeof(UserHeader.UnityDelivery.UnityUserHeaderView),
            typeof(Invitations.UnityDelivery.UnityGuestInvitationView),
            typeof(Loader.UnityDelivery.SpinnerLoaderView),
            typeof(BattleMode.UnityDelivery.FlyingMessage)
        };

        private bool showingBanners;

        /// <summary>
        /// The defaults do nothing, so no banner is shown or hidden until these are assigned.
        /// OnShow's result is not used.
        /// </summary>
        public Func<BannerPlacementId, bool> OnShow = delegate { return false; };
        public Action OnHide = delegate { };

        private IDisposable currentBannerShowerSubscription;
        private GameObject lastActiveScreen;

        private void Update()
        {
            var childrenActive = ChildrenProvider.GetActiveChildrenSortedByPriority(gameObject, blacklist);
            // No front screen (none active outside the blacklist yet) counts as no change.
            var frontScreen = childrenActive.FirstOrDefault();
            // Only a change of front screen triggers work, so the banner stream is not
            // re-subscribed every frame.
            if (lastActiveScreen == frontScreen)
            {
                return;
            }

            lastActiveScreen = frontScreen;
            UpdateBanner(frontScreen);
        }

        private void UpdateBanner(GameObject frontScreen)
        {
            GetBannerShower(frontScreen)
                .Do(ShowOrHideBannerForScreen)
                .DoWhenAbsent(HideBanner);
        }

        /// <summary>
        /// Yields the first component that is a BannerShower, or nothing. When there is nothing,
        /// UpdateBanner hides the banner.
        /// </summary>
        private static Maybe<BannerShower> GetBannerShower(GameObject gameObject)
        {
            var monoBehaviours = gameObject.GetComponents<MonoBehaviour>();
            return monoBehaviours
                .Select(monoBehaviour => monoBehaviour as BannerShower)
                .FirstMaybe(bannerShower => bannerShower != null);
        }

        private void HideBanner()
        {
            if (currentBannerShowerSubscription != null)
            {
                currentBannerShowerSubscription.Dispose();
            }

            OnHide();
        }

        private void ShowOrHideBannerForScreen(BannerShower screen)
        {
            // Only one screen's stream is followed at a time, so the old subscription is dropped
            // before the new one is made.
            if (currentBannerShowerSubscription != null)
            {
                currentBannerShowerSubscription.Dispose();
            }
            currentBannerShowerSubscription = screen.ShouldShowBanner().Subscribe(shouldShow =>
            {
                // Until StartShowing is called, true values are ignored; StartShowing then asks the
                // front screen again.
                if (shouldShow && showingBanners)
                {
                    OnShow(screen.GetPlacement());
                }
                else if (!shouldShow)
                {
                    OnHide();
                }
            });
        }

        public void StartShowing()
        {
            // If no front screen has been seen yet, nothing is checked here, and the next change
            // picked up by Update subscribes with showing already enabled.
            showingBanners = true;
            if (lastActiveScreen != null)
            {
                UpdateBanner(lastActiveScreen);
            }
        }

        private void OnApplicationPause(bool pauseStatus)
        {
            // HideBanner also drops the stream subscription, so flags emitted while paused are not
            // acted on. Resuming subscribes again.
            if (pauseStatus)
            {
                HideBanner();
            }
            else if (lastActiveScreen != null)
            {
                UpdateBanner(lastActiveScreen);
            }
        }
    }
}
