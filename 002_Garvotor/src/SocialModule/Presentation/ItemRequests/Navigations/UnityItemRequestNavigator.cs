/*
 * Moves between item request screens by loading a prefab from Resources, stretching it over the
 * root screen transform and driving its lifecycle calls. Each NavigateTo records the current
 * resource as the last one, destroys the current screen, then instantiates, creates and optionally
 * resumes the new one. Back reopens the last recorded resource. Clear forgets all tracked state
 * without destroying the screen.
 */
using System;
using Functional.Maybe;
using ItemRequests.Presentation.LifeCycles;
using UnityEngine;
using SocialModule.Presentation.ItemRequests.Lists;
using static Functional.Maybe.MaybeConvertions;
using static Functional.Maybe.MaybeSideEffects;
using static Functional.Maybe.MaybeLinq;
using ItemRequests.Core;

namespace SocialModule.Presentation.ItemRequests.Navigations
{
	public class UnityItemRequestNavigator : ItemRequestNavigator
	{
		const string ItemRequestList = "ItemRequestScreen";

		private Maybe<string> lastScreenResource = Maybe<string>.Nothing;
		private Maybe<string> currentScreenResource = Maybe<string>.Nothing;
		private Maybe<ItemRequestLifeCycle> currentScreen;

		public void CreateItemRequestList(string referral)
		{
			// The list screen is created without OnResume here, so resuming it is left to another
			// caller.
			NavigateTo(ItemRequestList, ItemRequestListController.GetBundle(referral), resumeOnCreate: false);
		}

		private void NavigateTo(string screenResource, ItemRequestBundle bundle = null, bool resumeOnCreate = true)
		{
			lastScreenResource = currentScreenResource;
			currentScreenResource = screenResource.ToMaybe();
			currentScreen.Where(screen => screen != null).Do(screen =>
			{
				// When resumeOnCreate is false, the outgoing screen is destroyed without getting
				// OnPause.
				if (resumeOnCreate)
					screen.OnPause();
								
				UnityEngine.Object.Destroy(screen.gameObject);
			});

			var screenObject = UnityEngine.Object.Instantiate(Resources.Load(screenResource)) as GameObject;

			var screen = screenObject.GetComponent<ItemRequestLifeCycle>();

			var rectTransform = screenObject.GetComponent<RectTransform>();
			rectTransform.SetParent(Configuration.RootScreenTransform);
			rectTransform.localScale = Vector3.one;
			rectTransform.localPosition = Vector3.zero;
			rectTransform.anchoredPosition = Vector2.zero;
			// Anchors spanning 0 to 1 with zero offsets make the screen fill its parent.
			rectTransform.anchorMin = new Vector2(0, 0);
			rectTransform.anchorMax = new Vector2(1, 1);
			rectTransform.offsetMax = Vector2.zero;
			rectTransform.offsetMin = Vector2.zero;
			rectTransform.pivot = new Vector2(0.5f, 0.5f);
			screenObject.SetActive(true);
					
			screen.OnCreate(bundle);
			if (resumeOnCreate)
				screen.OnResume(bundle?.GetReferral());

			currentScreen = screen.ToMaybe();
		}

		public void Back()
		{
			// Back passes no bundle, so the reopened screen is resumed with a null referral.
			lastScreenResource.Do(screen => NavigateTo(screen));
		}

		public void Clear()
		{
			lastScreenResource = Maybe<string>.Nothing;
			currentScreenResource = Maybe<string>.Nothing;
			currentScreen = Maybe<ItemRequestLifeCycle>.Nothing;
		}
	}
}
