/*
 * Renders one user row of a ranking. It shows the 1-based position, name, clan name and a score
 * that the global configuration may hide. It swaps between the highlighted and standard
 * backgrounds, and shows a colored laurel for the first three indexes.
 */
using Almenix.Core.Configurations;
using Almenix.Presentation.Clans.Rankings.Users;
using UnityEngine;
using UnityEngine.UI;

namespace Clans.Items {
	public class UserRankingViewItem : MonoBehaviour {
		public Text Position;
		public Text UserName;
		public Text ClanName;
		public Text Score;
		public GameObject Laurel;
		public GameObject HighlightedUser;
		public GameObject StandardUser;
        public GameObject ScoreContainer;

        /// <summary>
        /// Holds the zero-based position passed to Bind, and drives both laurel visibility and
        /// laurel color.
        /// </summary>
        private int Index { get; set; }

		public void Bind(UserRankingItem item, int position) {
			Index = position;
			UserName.text = item.Name;
			// Position 0 shows "1", and position 4 shows "5".
			Position.text = ConvertToRankingPosition(position).ToString();
			ClanName.text = item.ClanName;
			// The text is set here unconditionally, even when the configuration hides scores. When
			// scores are shown, ConfigureScore writes the same value again.
			Score.text = item.Score.ToString();
			ConfigureScore(item.Score.ToString());
			if (item.Highlighted) {
				HighlightUser();
			} else {
				StandarizeUser();
			}
			ConfigureLaurel();
		}

        private void ConfigureScore(string score) {
            if (Configuration.HideRankingScore) {
                HideScore();
            } else {
                ShowScore(score);
            }
        }
        
        private void ShowScore(string score) {
            Score.text = score;
        }

        private void HideScore() {
            ScoreContainer.active = false;
        }

        private int ConvertToRankingPosition(int index) {
			return index + 1;
		}

		private void StandarizeUser() {
			StandardUser.SetActive(true);
			HighlightedUser.SetActive(false);
		}

		private void HighlightUser() {
			HighlightedUser.SetActive(true);
			StandardUser.SetActive(false);
		}

		private void ConfigureLaurel() {
			// Visible only for indexes 0 to 2.
			Laurel.SetActive(Index < 3);
			Laurel.GetComponent<Image>().color = GetLaurelColor();
		}

		/// <summary>
		/// Each of the first three indexes gets its own opaque color. Any other index returns the
		/// default Color32, but the laurel is hidden for those indexes anyway.
		/// </summary>
		private Color GetLaurelColor() {
			Color32 color = new Color32();
			switch (Index) {
				case 0:
					color = new Color32(254, 243, 2, 255);
					break;
				case 1:
					color = new Color32(179, 179, 179, 255);
					break;
				case 2:
					color = new Color32(233, 143, 68, 255);
					break;
				default:
					break;
			}
			return color;
		}
	}
}
