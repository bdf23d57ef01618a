/*
 * A recycled list row that holds both a clan tile and a header. Initialize loads each one from
 * Resources and stretches it over the row, and it must run before Bind or SetOnClick. Bind shows
 * whichever one the model's IsClan() picks, hides the other, and hands the model to the shown one.
 */
using System;
using Clans.Items;
using Almenix.Presentation.Clans.Models;
using Almenix.Utils;
using Commons.UI;
using UnityEngine;



public class ClanRecyclerViewItem : MonoBehaviour, RecyclerViewItem {
	private RectTransform rectTransform;
	private ClanViewItem clanItem;
	private HeaderViewItem Header;

	public int Index {
		get; 
		private set;
	}

	public RectTransform RectTransform {
		get { return rectTransform; }
	}

	public void Initialize() {
		rectTransform = GetComponent<RectTransform>();
		AddClanView();
		AddHeaderView();
	}

	private void AddHeaderView() {
		var view = Instantiate(Resources.Load("Clans/Items/HeaderItem")) as GameObject;
		Header = view.GetComponent<HeaderViewItem>();
		view.transform.SetParent(transform);
		view.transform.localScale = Vector3.one;
		view.transform.SetAsLastSibling();
		view.Stretch();
	}

	private void AddClanView() {
		var view = Instantiate(Resources.Load("Clans/Items/ClanTile")) as GameObject;
		clanItem = view.GetComponent<ClanViewItem>();
		view.transform.SetParent(transform);
		view.transform.localScale = Vector3.one;
		view.transform.SetAsLastSibling();
		view.Stretch();
	}

	public void Bind(IClanViewModel clanViewModel, int index) {
		Index = index;

		clanItem.gameObject.SetActive(clanViewModel.IsClan());
		Header.gameObject.SetActive(!clanViewModel.IsClan());
		if (clanViewModel.IsClan()) {
			// The casts require IsClan() to agree with the model's actual type, or an
			// InvalidCastException is thrown.
			clanItem.Bind((ClanItemViewModel) clanViewModel, index);
		} else {
			Header.Bind((HeaderItemViewModel) clanViewModel, index);
		}
	}

	public void SetOnClick(Action<int> action) {
		// Each call adds another subscriber, and only to the clan tile; headers get no click
		// handler.
		clanItem.OnClick += action;
	}
}
