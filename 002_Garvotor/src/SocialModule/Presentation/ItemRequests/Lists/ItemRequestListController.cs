/*
 * Shows one tile per item request under TilesHolder, kept in the order of
 * ItemRequestCreationComparer, together with an empty-state panel and a create button. Tiles are
 * added, updated, removed and re-sorted by request id. A presenter built from this view in Awake
 * receives the pause, resume and destroy calls.
 */
using System.Collections.Generic;
using System.Linq;

using SocialModule.Core.Domain.Social;

using ItemRequests.Presentation.Model;
using ItemRequests.Presentation.Tiles;
using ItemRequests.Presentation.Buttons;
using ItemRequests.Presentation.LifeCycles;

using Functional.Maybe;

using UnityEngine;
using UnityEngine.UI;

namespace SocialModule.Presentation.ItemRequests.Lists
{
	public class ItemRequestListController : ItemRequestLifeCycle, ItemRequestListView
	{
		public RectTransform TilesHolder;
		public RectTransform ButtonHolder;
		public GameObject EmptyHolder;
		public Button CreateItemRequestButton;

		private ItemRequestListPresenter presenter;
		private ItemRequestButtonController itemRequestButtonController;

		/// <summary>
		/// Each tile is its own key and value, so its list index is its display position; Add
		/// throws ArgumentException if the comparer ranks an existing tile equal.
		/// </summary>
		private readonly SortedList<ItemRequestTileController, ItemRequestTileController> items =
			new SortedList<ItemRequestTileController, ItemRequestTileController>(new ItemRequestCreationComparer());

		IEnumerable<ItemRequestTileController> instantiatedItems => items.Values;

		public List<string> GetInstantiatedItemRequestIds() => instantiatedItems.Select(i => i.GetItemRequesId()).ToList();
		public int GetItemsCount() => items.Count;

		public bool EmptyScreenIsShown() => EmptyHolder.activeSelf;

		public void HideEmptyScreen()
		{
			// The create button shows exactly when the empty panel is hidden; both methods need
			// AddItemRequestButton to have run first.
			itemRequestButtonController.Show();
			EmptyHolder.SetActive(false);
		}

		public void ShowEmptyScreen()
		{
			itemRequestButtonController.Hide();
			EmptyHolder.SetActive(true);
		}

		private void Awake()
		{
			presenter = ItemRequestListPresenterProvider.Provide(this);
			presenter.Init();
		}

		private void Start()
		{
			// OnResume("awake") runs whenever a parent CanvasGroup is found, whether or not it is
			// interactable.
			gameObject.GetComponentInParent<CanvasGroup>()
				.ToMaybe()
				.Select(parent => parent.interactable)
				.Do(_ => OnResume("awake"));
		}

		public void RemoveItemRequest(string itemRequestId)
		{
			// An unknown id does nothing; the tile leaves the list at once, while Unity destroys
			// its GameObject later in the frame.
			GetController(itemRequestId)
				.Do(controller =>
				{
					items.RemoveAt(items.IndexOfValue(controller));
					Destroy(controller.gameObject);
				});
		}

		public void SortInstantiatedItems()
		{
			// Each tile's sibling index becomes its sorted position, so the third tile in the list
			// gets index 2.
			foreach (var instantiatedItem in instantiatedItems)
			{
				var index = items.IndexOfValue(instantiatedItem);
				instantiatedItem.SetSiblingIndex(index);
			}
		}

		public bool IsInstantiated(string itemRequestId) => GetController(itemRequestId).HasValue;

		public void AddItemRequestButton(ItemRequestButtonController buttonController)
		{
			itemRequestButtonController = buttonController;
			// Assigning the event object makes both buttons share one onClick, so a listener added
			// through either fires for both.
			CreateItemRequestButton.onClick = itemRequestButtonController.Button.onClick;
			buttonController.AddToParent(ButtonHolder);
			buttonController.transform.SetAsLastSibling();
		}

		private Maybe<ItemRequestTileController> GetController(string itemRequestId)
		{
			return instantiatedItems.FirstMaybe(i => i.GetItemRequesId().Equals(itemRequestId));
		}

		public void UpdateItemRequest(ItemRequestView view)
		{
			// Rebinds the tile already showing this id, or creates one when there is none.
			GetController(view.Id)
				.Do(controller => controller.Bind(view))
				.DoWhenAbsent(() => InstantiateItemRequest(view));
		}

		private void InstantiateItemRequest(ItemRequestView view)
		{
			var rectTransform = SocialFactory.ProvideItemRequestService().CreateTile();
			rectTransform.SetParent(TilesHolder);
			rectTransform.localScale = Vector3.one;
			rectTransform.anchorMin = new Vector2(0.5f, 1);
			rectTransform.anchorMax = new Vector2(0.5f, 1);
			rectTransform.offsetMax = new Vector2(0, 0);
			rectTransform.offsetMin = new Vector2(0, 0);
			rectTransform.pivot = new Vector2(0.5f, 1f);

			var gameObject = rectTransform.GetComponent<ItemRequestTileController>();
			// Init runs before Add, which places the tile by the comparer; the sibling index then
			// follows, so a tile sorted between two others gets index 1.
			gameObject.Init(view);
			items.Add(gameObject, gameObject);
			var index = items.IndexOfValue(gameObject);
			gameObject.SetSiblingIndex(index);
		}

		public static ItemRequestBundle GetBundle(string referral)
		{
			var bundle = new ItemRequestBundle();
			bundle.SetReferral(referral);
			return bundle;
		}

		private void OnDestroy() => presenter.OnDestroy();

		public override void OnPause() => presenter.OnPause();

		public override void OnResume(string referral) => presenter.OnResume(referral);
	}
}
