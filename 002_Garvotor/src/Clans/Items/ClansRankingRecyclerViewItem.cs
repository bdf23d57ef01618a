/*
 * A recycler cell that, in Initialize, instantiates the ClansRankingTile prefab from Resources,
 * parents it under itself and stretches it to fill. Bind stores the index and forwards the model
 * to that tile. Pointer clicks raise OnClick with this cell and its index, and handlers are added
 * through SetOnClick.
 */
using System;
using Almenix.Presentation.Clans.Models;
using Almenix.Utils;
using Commons.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Clans.Items {
	public class ClansRankingRecyclerViewItem : MonoBehaviour, RecyclerViewItem, IPointerClickHandler {
		public int Index { get; private set; }
		public RectTransform RectTransform {
			get { return rectTransform; }
		}

		private RectTransform rectTransform;
		private ClansRankingViewItem clanItem;

		public void Initialize() {
			rectTransform = GetComponent<RectTransform>();
			AddClanView();
		}

		public event Action<ClansRankingRecyclerViewItem, int> OnClick;

		public void SetOnClick(Action<ClansRankingRecyclerViewItem, int> action) {
			// Uses +=, so each call adds another handler. A reused cell that gets SetOnClick
			// called again fires every registered handler.
			OnClick += action;
		}

		public void OnPointerClick(PointerEventData eventData) {
			OnClick.Invoke(this, Index);
		}

		public void Bind(IClanViewModel clanViewModel, int index, bool highlight) {
			Index = index;
			// The model must be a ClanItemViewModel, or this cast throws InvalidCastException.
			clanItem.Bind((ClanItemViewModel)clanViewModel, index, highlight);
		}

		private void AddClanView() {
            GameObject go = Instantiate(Resources.Load("Clans/Items/ClansRankingTile")) as GameObject;
			clanItem = go.GetComponent<ClansRankingViewItem>();
			go.transform.SetParent(transform);
			go.transform.localScale = Vector3.one;
			// Moves the tile to the end of the child list, so it is drawn above the cell's
			// existing children.
			go.transform.SetAsLastSibling();
			go.Stretch();
		}
	}
}
