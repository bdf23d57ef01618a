/*
 * Shows a ranking header's title from its view model and records the row's list index.
 */
using Almenix.Presentation.Clans.Models;
using UnityEngine;
using UnityEngine.UI;

namespace Clans.Items {
	public class RankingHeaderViewItem : MonoBehaviour {
		public Text Title;
		public int Index { get; private set; }

		public void Bind(RankingHeaderViewItemModel model, int index) {
			Index = index;
			Title.text = model.Title;
		}
	}
}
