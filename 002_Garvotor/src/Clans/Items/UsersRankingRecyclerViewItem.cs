/*
 * A recycler cell that, in Initialize, instantiates the UserRankingTile prefab from Resources and
 * stretches it to fill itself. Bind stores the index and forwards the item and index to that tile.
 * Pointer clicks call the registered handlers with this cell and its index.
 */
using System;
using Almenix.Presentation.Clans.Rankings.Users;
using Almenix.Utils;
using Commons.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Clans.Items {
	public class UsersRankingRecyclerViewItem : MonoBehaviour, RecyclerViewItem, IPointerClickHandler {
		/// <summary>
		/// A delegate property rather than an event, so only this class can invoke it. Handlers are
		/// combined with += in SetOnClick.
		/// </summary>
		private Action<UsersRankingRecyclerViewItem, int> OnClick { get; set; }
		public int Index { get; private set; }
		public RectTransform RectTransform {
			get { return rectTransform; }
		}

		private RectTransform rectTransform;
		private UserRankingViewItem recyclerItem;
		public void Initialize() {
			rectTransform = GetComponent<RectTransform>();
			AddUserRankingView();
		}

		public void Bind(UserRankingItem item,int index) {
			Index = index;
			// The tile treats this index as the zero-based ranking position.
			recyclerItem.Bind(item, index);
		}

		private void AddUserRankingView() {
            GameObject go = Instantiate(Resources.Load("Clans/Items/UserRankingTile")) as GameObject;
			recyclerItem = go.GetComponent<UserRankingViewItem>();
			go.transform.SetParent(this.transform);
			go.transform.localScale = Vector3.one;
			go.transform.SetAsLastSibling();
			go.Stretch();
		}

		public void SetOnClick(Action<UsersRankingRecyclerViewItem, int> onClick) {
			// Each call adds another handler, and earlier ones remain.
			OnClick += onClick;
		}

		public void OnPointerClick(PointerEventData eventData) {
			OnClick.Invoke(this, Index);
		}
	}
}
