/*
 * Fills the end-of-game modal when it opens. It picks a win, lose or neutral finished screen from
 * the summary's end reason, outcome, scores and whose turn it was. It also handles the close and
 * rematch buttons. The opponent from the last opened summary is kept for the rematch call, so the
 * view must open before rematch is clicked.
 */
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.Authentication.Core;
using Functional.Maybe;

namespace Garvotor.Sylania.ClassicMode.Presentation.Modals{
	public class EndOfGameModalPresenter{
		
		protected EndOfGameModalPresenter(){}

		private readonly EndOfGameModal view;
		private readonly PlayerDetails playerDetails;

		private OpponentDetails opponent;

		public EndOfGameModalPresenter(EndOfGameModal view, PlayerDetails playerDetails) {
			this.view = view;
			this.playerDetails = playerDetails;
			view.OnCloseButtonClicked += OnCloseButtonClicked;
			view.OnRematchButtonClicked += OnRematchButtonClicked;
			view.ViewOpened += OnViewOpened;
		}

		private void OnViewOpened(GameSummary summary, bool showConfetti, bool showReward){
			opponent = summary.OpponentDetails;
			var mine = summary.Score.Mine;
			var opponentScore = summary.Score.Opponent;
			var crowns = summary.CrownsReward;

			if (ShouldShowWin(summary)) {
				view.ShowWin(playerDetails.GetProfile().OrElseDefault(), opponent,
					mine, opponentScore, crowns, showReward);
				if(showConfetti){
					view.TriggerConfetti();
				}
			} else if (ShouldShowLose(summary)) {
				view.ShowLose(playerDetails.GetProfile().OrElseDefault(),
					opponent, mine, opponentScore);
			} else {
				view.ShowFinished(playerDetails.GetProfile().OrElseDefault(),
					opponent, mine, opponentScore);
			}
		}

		private void OnRematchButtonClicked() {
			view.Hide();
			view.Rematch(opponent.Profile.Id);	
		}

		private void OnCloseButtonClicked() {
			view.Hide();
			view.Close();
		}

		/// <summary>
		/// For an expired game, the win screen needs the opponent's turn and my score at least
		/// equal to theirs. For example, 3-3 while waiting on them counts as a win. Other end
		/// reasons return false.
		/// </summary>
		private bool ShouldShowWin(GameSummary summary){
			switch(summary.Outcome.EndReason.Value){
				case EndReason.NORMAL:
					return summary.Outcome.Win;
				case EndReason.EXPIRED:
					var scoreIsTied = summary.Score.Mine >= summary.Score.Opponent;
					return (!summary.RoundSummary.MyTurn && scoreIsTied);
				case EndReason.RESIGNED:
					return summary.Outcome.Win;
			}
			return false;
		}

		/// <summary>
		/// An expired game is a loss only on my turn with a lower score. So 3-3 on my turn matches
		/// neither check and shows the finished screen. A resignation counts as a loss only if the
		/// opponent was assigned.
		/// </summary>
		private bool ShouldShowLose(GameSummary summary){
			switch(summary.Outcome.EndReason.Value){
				case EndReason.NORMAL:
					return !summary.Outcome.Win;
				case EndReason.EXPIRED:
					var iHaveLessScore = summary.Score.Mine < summary.Score.Opponent;
					return (summary.RoundSummary.MyTurn && iHaveLessScore);
				case EndReason.RESIGNED:
					var opponentHadEnoughTimeToPlay = summary.OpponentDetails.Assigned;
					return (!summary.Outcome.Win) 
						&& opponentHadEnoughTimeToPlay;
			}
			return false;
		}
	}
}
