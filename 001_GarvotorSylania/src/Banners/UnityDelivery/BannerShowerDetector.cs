/*
 * MonoBehaviour that works out which child screen is in front each frame and asks for a banner to
 * be shown or hidden for it. Update gets the active children sorted by priority, ignoring
 * blacklisted overlay types, and takes the first one. It does nothing more unless that front
 * screen has changed. For a new front screen, a BannerShower component found on it is subscribed
 * through ShouldShowBanner, and a screen without one triggers OnHide. OnShow fires only after
 * StartShowing has set showingBanners. Pausing the app hides the banner, and resuming checks the
 * last front screen again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Banners.Domain;
using Garvotor.Sylania.Banners.Infrastructure;
using Garvotor.Sylania.Shared.UnityDelivery;
using Functional.Maybe;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.Banners.UnityDelivery
{
    public class BannerShowerDetector : MonoBehaviour
    {
        /// <summary>
        /// Children of these component types are skipped when choosing the front screen.
        /// </summary>
        private static readonly List<Type> blacklist = new List<Type>
        {
            typeof(SocialModulePopupContainer),
            typeof(Garvotor.Sylania.Dock.UnityDelivery.UnityDockWidget),
            typeof(Garvotor.Sylania.UserHeader.UnityDelivery.UnityUserHeaderView),
            typeof(Garvotor.Sylania.Invitations.UnityDelivery.UnityGuestInvitationView),
            typeof(Garvotor.Sylania.Loader.UnityDelivery.SpinnerLoaderView),
            typeof(Garvotor.Sylania.BattleMode.UnityDelivery.FlyingMessage)
        };

        /// <summary>
        /// Stays false until StartShowing is called, and while it is false ShouldShowBanner results
        /// never reach OnShow.
        /// </summary>
        private bool showingBanners;
        /// <summary>
        /// Holds the subscription to the current front screen's ShouldShowBanner, so that a screen
        /// change stops the old screen from triggering OnShow.
        /// </summary>
        private IDisposable currentBannerShowerSubscription;
        private GameObject lastActiveScreen;

        /// <summary>
        /// No-op defaults let the detector run before BannerService assigns its callbacks.
        /// </summary>
        public Action<BannerPlacement> OnShow = _ => { };
        public Action OnHide = () => { };

        // ReSharper disable once UnusedMember.Local
        private void Update()
        {
            var activeChildren =
                ChildrenProvider.GetActiveChildrenSortedByPriority(gameObject, blacklist);
            var frontScreen = activeChildren.First();

            // Re-evaluation runs only when the front screen changes, not on every frame.
            if (lastActiveScreen != null && lastActiveScreen == frontScreen)
            {
                return;
            }

            lastActiveScreen = frontScreen;
            UpdateBanner(frontScreen);
        }

        private void UpdateBanner(GameObject frontScreen)
        {
            GetBannerShower(frontScreen).Do(ShowOrHideBannerForScreen).DoWhenAbsent(HideBanner);
        }

        private static Maybe<BannerShower> GetBannerShower(GameObject gameObject)
        {
            var monoBehaviours = gameObject.GetComponents<MonoBehaviour>();
            // Components that are not a BannerShower become null, and FirstMaybe then picks the
            // first non-null one.
            var bannerShowers = monoBehaviours.Select(monoBehaviour => monoBehaviour as BannerShower);

            return bannerShowers.FirstMaybe(bannerShower => bannerShower != null);
        }

        private void HideBanner()
        {
            if (currentBannerShowerSubscription != null)
            {
                currentBannerShowerSubscription.Dispose();
            }
            // OnHide runs whether or not a subscription existed, so a screen without a
            // BannerShower always hides banners.
            OnHide();
        }

        private void ShowOrHideBannerForScreen(BannerShower screen)
        {
            if (currentBannerShowerSubscription != null)
            {
                currentBannerShowerSubscription.Dispose();
            }

            // A false value from ShouldShowBanner does not hide the banner here. It only leaves
            // OnShow uncalled.
            currentBannerShowerSubscription = screen.ShouldShowBanner().Subscribe(shouldShow =>
            {
                if (shouldShow && showingBanners)
                {
                    OnShow(screen.GetPlacement());
                }
            });
        }

        public void StartShowing()
        {
            showingBanners = true;
            // Re-checks the current front screen right away, because Update skips it until the
            // front screen changes.
            if (lastActiveScreen != null)
            {
                UpdateBanner(lastActiveScreen);
            }
        }

        private void OnApplicationPause(bool pauseStatus)
        {
            if (pauseStatus)
            {
                HideBanner();
            } else if (lastActiveScreen != null)
            {
                UpdateBanner(lastActiveScreen);
            }
        }
    }
}
