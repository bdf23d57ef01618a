/*
 * Swaps full-screen prefabs loaded from Resources and opens popups over them. NavigateTo destroys
 * the current screen, instantiates the new one under the root transform, and calls OnCreate and
 * usually OnResume. It keeps the previous resource and bundle so Back can go one step back. Popups
 * are built by static helpers under the popup container, or under the root when there is none.
 * They are not tracked, so screen changes leave them in place. Match popups are the exception:
 * while one is held, later requests reuse it.
 */
using System;
using Functional.Maybe;
using Almenix.Core.Configurations;
using Almenix.Core.Domain.Clans;
using Almenix.Core.Domain.Countries;
using Almenix.Presentation.Clans;
using Almenix.Presentation.Clans.Countries;
using Almenix.Presentation.Clans.InfoClan;
using Almenix.Presentation.Clans.MyClan;
using Almenix.Presentation.Clans.SearchClans;
using Almenix.Presentation.MatchRequests;
using Almenix.Utils;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


namespace Almenix.Presentation.Navigations
{
    public class UnityNavigator : Navigator
    {
        /// <summary>
        /// History holds only one step. NavigateTo shifts current into last, and Back reads only
        /// these two pairs.
        /// </summary>
        Maybe<string> lastScreenResource = Maybe<string>.Nothing;
        Maybe<string> currentScreenResource = Maybe<string>.Nothing;
        Bundle lastScreenBundle;
        Bundle currentScreenBundle;
        /// <summary>
        /// The live screen instance, which NavigateTo destroys before it creates the next one.
        /// </summary>
        Maybe<ScreenLifeCycle> currentScreen;

        /// <summary>
        /// Held until its stream emits, so overlapping match requests share one popup.
        /// </summary>
        Maybe<MatchPopup> matchRequestPopup = Maybe<MatchPopup>.Nothing;

        public void NavigateToCreateClan(string referral)
        {
            NavigateTo("Clans/Screens/CreateClanScreenNew", CreateClanController.GetBundle(referral));
        }

        public void NavigateToCreateClan(CreateClanRequest createClanRequest, string referral)
        {
            // Reuses the recovery route with the fixed mode id "createMode".
            NavigateToRecoverCreateClan(createClanRequest, referral, "createMode");
        }

        public void NavigateToRanking(string referral)
        {
            NavigateTo("Clans/Screens/ClansRankingScreen", ClansRankingController.GetBundle(referral));
        }

        public void NavigateToMyClanScreenFromSwitchClans(Clan request, string referral)
        {
            // Passing false skips OnPause on the outgoing screen and OnResume on this one.
            NavigateTo("Clans/Screens/MyClanScreen", MyClanScreen.GetBundle(request, referral), false);
        }

        public void ShowClanInfoPopupFromRankings(ClanModel clanModel, string referral, int position)
        {
            ShowAsPopup("Clans/Screens/ClanInfoPopup", InfoClanPopupController.GetBundleWithControlVisibility(clanModel, referral, position));
        }

        /// <summary>
        /// dueTime is read as milliseconds, so 2000 becomes a two-second TimeSpan.
        /// </summary>
        public void ShowToast(string message, double dueTime)
        {           
            Toast.Create(message,
                        TimeSpan.FromMilliseconds(dueTime),
                        Configuration.PopupContainer.OrElse(Configuration.RootScreenTransform)).Show();            
        }

        public void NavigateToRecoverCreateClan(CreateClanRequest request, string referral, string modeId)
        {
            NavigateTo("Clans/Screens/CreateClanScreenNew", CreateClanController.GetRecoverCreationBundle(request, referral, modeId));
        }

        public void NavigateToMyClanScreen(Clan clan, string referral)
        {
            NavigateTo("Clans/Screens/MyClanScreen", MyClanScreen.GetBundle(clan, referral));
        }

        public void CreateMyClanScreen(Clan clan)
        {
            // Passes an empty referral and resumeOnCreate false, so the screen is built without
            // pause or resume calls.
            NavigateTo("Clans/Screens/MyClanScreen", MyClanScreen.GetBundle(clan, string.Empty), false);
        }

        public void NavigateToMyClanScreenFromCreation(CreateClanRequest request, string referral)
        {
            NavigateTo("Clans/Screens/MyClanScreen", MyClanScreen.GetBundle(request, referral));
        }

        public IObservable<string> ShowSelectEmblemPopup(string selectedEmblemId)
        {
            var popup = ShowAsPopup("Clans/Screens/SelectEmblemPopup", SelectEmblemPopupController.GetBundle(selectedEmblemId));
            // ShowAsPopup returns the GameObject, so the typed controller is looked up on it to
            // reach its result stream.
            return popup.GetComponent<SelectEmblemPopupController>().GetObservable();
        }

        public void NavigateToSearchClanScreen(string referral)
        {
            NavigateTo("Clans/Screens/SearchClanScreen", SearchClanController.GetBundle(referral));
        }

        public void CreateSearchClanScreen(string referral)
        {
            NavigateTo("Clans/Screens/SearchClanScreen", SearchClanController.GetBundle(referral), false);
        }

        public IObservable<InfoClanPopupEvent> ShowClanInfoPopup(ClanModel clanModel, string referral, int resultPosition)
        {
            var popup = ShowAsPopup("Clans/Screens/ClanInfoPopup", InfoClanPopupController.GetBundleWithControlVisibility(clanModel, referral, resultPosition));
            return popup.GetComponent<InfoClanPopupController>().GetObservable();
        }

        public IObservable<Country> ShowSelectCountryPopup(string selectedCountryId)
        {
            var popup = ShowAsPopup("Clans/Screens/SelectLocationPopup", SelectCountryPopupController.GetBundle(selectedCountryId));
            return popup.GetComponent<SelectCountryPopupController>().GetObservable();
        }

        public void NavigateToEditClan(Clan clan, string referral)
        {
            NavigateTo("Clans/Screens/CreateClanScreenNew", CreateClanController.GetBundle(clan, referral));
        }

        public IObservable<PopupEvent> ShowMessagePopup(string message)
        {
            return ShowGenericPopup("Clans/Screens/MessagesPopup", MessagesPopup.GetBundle(message, PopupMode.Ok));
        }

        public IObservable<MatchPopup.MatchEvent> ShowMatchPopup(string requesterId, string clanId, int ttl)
        {
            // If a match popup is already held, its stream is returned and the new requester, clan
            // and ttl are ignored. Otherwise a new popup is built, given its bundle through
            // OnCreate, and stored.
            return matchRequestPopup.SelectOrElse(popup => popup.GetObservable(), () =>
            {
                var controller = CreateMatchRequestPopup();
                controller.OnCreate(MatchPopup.GetBundle(requesterId, clanId, ttl));
                return SetSingleMatchRequestPopup(controller);
            }); 
        }

        IObservable<MatchPopup.MatchEvent> SetSingleMatchRequestPopup(MatchPopup controller)
        {
            matchRequestPopup = controller.ToMaybe();
            var result = controller.GetObservable();
            // Every event clears the stored popup, so the next request after the first event
            // builds a new one.
            result.Subscribe(e => matchRequestPopup = Maybe<MatchPopup>.Nothing);
            return result;
        }

        MatchPopup CreateMatchRequestPopup()
        {
            // Unlike ShowAsPopup, this uses top stretching and leaves the OnCreate call to the
            // caller.
            var prefab = UnityEngine.Object.Instantiate(Resources.Load("Clans/Screens/MatchPopup")) as GameObject;
            var controller = prefab.GetComponent<MatchPopup>();
            var rectTransform = prefab.GetComponent<RectTransform>();
            var layoutElement = prefab.GetComponent<LayoutElement>();

            Configuration.PopupContainer.Do(t =>
            {
                controller.transform.SetParent(t);
            }).DoWhenAbsent(() =>
            {
                controller.transform.SetParent(Configuration.RootScreenTransform);
            });

            rectTransform.localPosition = Vector3.zero;
            rectTransform.localScale = Vector3.one;
            controller.gameObject.SetActive(true);

            controller.gameObject.StretchTop(0);
            // Setting offsetMin.y to minus the LayoutElement's preferred height puts the lower
            // edge that far below its anchor; a preferredHeight of 180 gives -180.
            rectTransform.offsetMin = new Vector2(0, -layoutElement.preferredHeight);
            return controller;
        }

        public WaitingOpponentView ShowWaitingOpponentPopup()
        {
            // Loaded from the Resources root without a bundle, so OnCreate receives null. The
            // caller gets the popup as its view interface.
            var popup = ShowAsPopup("WaitingMatchRequestOpponentPopup");
            return popup.GetComponent<WaitingMatchRequestOpponentPopup>();
        }

        public IObservable<PopupEvent> ShowMessagePopup(string title, string message)
        {
            return ShowGenericPopup("Clans/Screens/MessagesPopup", MessagesPopup.GetBundle(title, message, PopupMode.Ok));
        }

        public IObservable<PopupEvent> ShowMessagePopupOkCancel(string message)
        {
            return ShowGenericPopup("Clans/Screens/MessagesPopup", MessagesPopup.GetBundle(message, PopupMode.OkCancel));
        }

        public IObservable<PopupEvent> ShowMessagePopupOk(string message)
        {
            return ShowGenericPopup("Clans/Screens/MessagesPopup", MessagesPopup.GetBundle(message, PopupMode.Ok));
        }

        public IObservable<PopupEvent> ShowMessagePopupImage(string title, string message, string acceptButtonText)
        {
            return ShowGenericPopup("Clans/Screens/JoinBenefitPopup", MessagesPopup.GetBundle(title, message, PopupMode.Ok, acceptButtonText));
        }

        public IObservable<PopupEvent> ShowMessagePopupOkCancel(string title, string message)
        {
            return ShowGenericPopup("Clans/Screens/MessagesPopup", MessagesPopup.GetBundle(title, message, PopupMode.OkCancel));
        }

        public void Back()
        {
            var bundle = lastScreenBundle;
            // Does nothing until a second screen has been shown, or after Clear. NavigateTo pushes
            // the current screen into last, so repeated calls alternate: after A then B, Back
            // shows A and a second Back shows B again.
            lastScreenResource.Do(screen => NavigateTo(screen, bundle));
        }

        /// <summary>
        /// NavigateTo destroys only currentScreen, and popups are never stored there, so screen
        /// changes do not remove them.
        /// </summary>
        static GameObject ShowAsPopup(string screenResource, Bundle bundle = null)
        {
            var prefab = UnityEngine.Object.Instantiate(Resources.Load(screenResource)) as GameObject;
            var controller = prefab.GetComponent<ScreenLifeCycle>();

            Configuration.PopupContainer.Do(t =>
            {
                controller.transform.SetParent(t);
            }).DoWhenAbsent(() =>
            {
                controller.transform.SetParent(Configuration.RootScreenTransform);
            });

            // Position and scale are reset after parenting because SetParent keeps the world
            // transform, which would otherwise leave the prefab offset and scaled by its parent.
            controller.transform.localPosition = controller.GetInitialPosition();
            controller.transform.localScale = Vector3.one;
            controller.gameObject.SetActive(true);

            controller.gameObject.Stretch();

            // OnCreate runs last, once the popup is parented, active and stretched.
            controller.OnCreate(bundle);
            return prefab;
        }

        static IObservable<PopupEvent> ShowGenericPopup(string screenResource, Bundle bundle = null)
        {
            var prefab = UnityEngine.Object.Instantiate(Resources.Load(screenResource)) as GameObject;
            var controller = prefab.GetComponent<MessagesPopup>();

            Configuration.PopupContainer.Do(t =>
            {
                controller.transform.SetParent(t);
            }).DoWhenAbsent(() =>
            {
                controller.transform.SetParent(Configuration.RootScreenTransform);
            });

            // Uses MessagesPopup's static initial position rather than the ScreenLifeCycle one.
            controller.transform.localPosition = MessagesPopup.GetInitialPosition();
            controller.transform.localScale = Vector3.one;
            controller.gameObject.SetActive(true);

            controller.gameObject.Stretch();

            // MessagesPopup.OnCreate returns the popup's event stream, which is handed straight to
            // the caller.
            return controller.OnCreate(bundle);
        }

        void NavigateTo(string screenResource, Bundle bundle = null, bool resumeOnCreate = true)
        {
            // History is shifted before the old screen is destroyed, so Back can return to the
            // screen being replaced.
            lastScreenResource = currentScreenResource;
            currentScreenResource = screenResource.ToMaybe();
            lastScreenBundle = currentScreenBundle;
            currentScreenBundle = bundle;

            currentScreen.Do(screen =>
            {
                // resumeOnCreate also decides whether the outgoing screen is paused. When it is
                // false, the old screen is destroyed without OnPause.
                if (resumeOnCreate == true)
                {
                    screen.OnPause();
                }
                
                // Unity defers Destroy to the end of the frame, so the old and new screens briefly
                // exist together.
                UnityEngine.Object.Destroy(screen.gameObject);
            });
            
            var prefab = UnityEngine.Object.Instantiate(Resources.Load(screenResource)) as GameObject;
            var controller = prefab.GetComponent<ScreenLifeCycle>();

            // Screens always go under the root transform, never under the popup container.
            controller.transform.SetParent(Configuration.RootScreenTransform);
            controller.transform.localScale = Vector3.one;
            controller.transform.localPosition = Vector3.zero;
            controller.gameObject.Stretch();
            controller.gameObject.SetActive(true);
            controller.OnCreate(bundle);
            if (resumeOnCreate == true)
            {
                // The referral comes from the bundle, or is null when no bundle was given, for
                // example after Back to a screen opened without one.
                controller.OnResume(bundle?.GetReferral());
            }
            currentScreen = controller.ToMaybe();            
        }

        /// <summary>
        /// Forgets history and the current screen reference without destroying the screen object.
        /// The next NavigateTo therefore neither pauses nor destroys that screen.
        /// </summary>
        public void Clear()
        {
            lastScreenResource = Maybe<string>.Nothing;
            currentScreenResource = Maybe<string>.Nothing;
            lastScreenBundle = null;
            currentScreenBundle = null;
            currentScreen = Maybe<ScreenLifeCycle>.Nothing;
        }
    }
}
