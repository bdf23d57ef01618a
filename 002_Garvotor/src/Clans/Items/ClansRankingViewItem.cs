/*
 * Renders one clan row of a ranking. It shows the 1-based position, name, member count, emblem,
 * and a score that the global configuration may hide. It swaps between the own-clan and other-clan
 * backgrounds, and shows a laurel for the top three positions with a sprite taken from the medal
 * service.
 */
using Almenix.Core.Configurations;
using Almenix.Presentation.Clans.Models;
using Almenix.Presentation.Services;
using Functional.Maybe;
using UnityEngine;
using UnityEngine.UI;

namespace Clans.Items {
	public class ClansRankingViewItem : MonoBehaviour {
		public Text ClanName;
		public Text ClanScore;
		public Text AltClanScore;
		public Text ClanParticipants;
		public Image EmblemImage;
		public Text Position;
		public GameObject UserClan;
		public GameObject OtherUserClan;
		public GameObject Laurel;
		public GameObject ScoreContainer;
		public GameObject AltScoreContainer;

		private const string SlashMaxMembers = "/50";

		private RectTransform rectTransform;

		public int Index { get; private set; }

		public void Bind(ClanItemViewModel model, int index, bool highlight) {
			Index = index;
			// Converts the zero-based index to a display position, so index 0 shows "1".
			Position.text = (index + 1).ToString();
			ClanName.text = model.Name;
			ClanParticipants.text = model.MembersCount + SlashMaxMembers;
			EmblemImage.sprite = EmblemSpriteService.GetSprite(model.Emblem.ResourceId);
			ConfigureScore(model.Score.ToString());
			// Exactly one of the two backgrounds is active: UserClan when highlight is true,
			// OtherUserClan otherwise.
			OtherUserClan.SetActive(!highlight);
			UserClan.SetActive(highlight);
			// Only indexes 0, 1 and 2 show the laurel.
			Laurel.SetActive(Index < 3);
			SetLaurelColor();
		}

		private void ConfigureScore(string score) {
			if (Configuration.HideRankingScore) {
				HideScore();
			} else {
				ShowScore(score);
			}
		}
		
		private void ShowScore(string score) {
			ClanScore.text = score;
		}

		private void HideScore() {
			ScoreContainer.SetActive(false);
		}

		private void SetLaurelColor() {
			// Passes the 1-based position. The laurel's sprite is replaced only when the medal
			// service returns a sprite, and is left unchanged otherwise.
			MedalSpriteService.GetMedalOf(Index + 1).Do(sprite => { Laurel.GetComponent<Image>().sprite = sprite; });
		}
	}
}
