/*
 * A recycler cell that can show either a ranking header or a clan member. Initialize creates both
 * child views once from Resources prefabs. Each Bind activates one of them and hides the other,
 * depending on IsMember. Click, context-menu and menu-item calls all go to the member view, so
 * Initialize must run before any of them.
 */
using System;
using Almenix.Presentation.Clans.Models;
using Almenix.Utils;
using Commons.UI;
using UnityEngine;
using UniRx;

namespace Clans.Items {
	public class RankingRecyclerViewItem : MonoBehaviour, RecyclerViewItem {
		public int Index { get; private set; }
		public RectTransform RectTransform {
			get { return rectTransform; }
		}

		private RectTransform rectTransform;
		private MemberViewItem memberItem;
		private RankingHeaderViewItem header;
		/// <summary>
		/// Read only inside Bind. Calling ShowControls or HideControls has no effect on the row
		/// until the next Bind.
		/// </summary>
		private bool showControls;

		public void ShowControls() {
			showControls = true;
		}

		public void HideControls() {
			showControls = false;
		}

		public void Initialize() {
			rectTransform = GetComponent<RectTransform>();
			// Both child views are kept for the cell's lifetime. Bind then switches between them
			// instead of creating new objects.
			AddHeaderView();
			AddMemberView();
		}

		private void AddHeaderView() {
            GameObject go = Instantiate(Resources.Load("Clans/Items/RankingHeaderItem")) as GameObject;
			header = go.GetComponent<RankingHeaderViewItem>();
			go.transform.SetParent(this.transform);
			go.transform.localScale = Vector3.one;
			go.transform.SetAsLastSibling();
			go.Stretch();
		}

		private void AddMemberView() {
            GameObject go = Instantiate(Resources.Load("Clans/Items/MemberItem")) as GameObject;
			memberItem = go.GetComponent<MemberViewItem>();
			// The member view's RectTransform is cached here. The header view has no such step.
			memberItem.Initialize();
			go.transform.SetParent(this.transform);
			go.transform.localScale = Vector3.one;
			go.transform.SetAsLastSibling();
			go.Stretch();
		}

		public void Bind(IMemberViewModel memberViewModel, int index) {
			Index = index;
			// Both children are toggled on every bind, so a reused cell never shows leftovers from
			// a previous row of the other kind.
			memberItem.gameObject.SetActive(memberViewModel.IsMember());
			header.gameObject.SetActive(!memberViewModel.IsMember());
			if (memberViewModel.IsMember()) {
				// The cast requires member rows to be MemberItemViewModel and header rows to be
				// RankingHeaderViewItemModel, or it throws.
				memberItem.Bind((MemberItemViewModel)memberViewModel, index, showControls);
			} else {
				header.Bind((RankingHeaderViewItemModel)memberViewModel, index);
			}
		}
		
		public void SetOnMemberItemClicked(Action<int> action) {
			// The handler receives the member view's own Index, which its Bind sets to the same
			// index passed here. Handlers stay subscribed across rebinds.
			memberItem.OnMemberClick += action;
		}

		public UniRx.IObservable<Unit> ObserveContextMenuItem(string id, string label) {
			return memberItem.ObserveContextMenuItem(id, label);
		}

		public void HideContextMenu() {
			memberItem.HideContextMenu();
		}

		public void SwitchContextMenuVisibility() {
			memberItem.SwitchContextMenuVisibility();
		}
		
		public void RemoveContextMenuItem(string id) {
			memberItem.RemoveContextMenuItem(id);
		}
	}
}
