/*
 * Renders one game row of a collapsible list, with the opponent, score, a status line and a
 * relative time. Each Show* method sets the colour and status text for its state, fills in the
 * shared fields through Show, and formats the time. It measures the time as an
 * AbsoluteTimeInterval and picks a key from a four-entry list indexed by unit. The translator is
 * static, so one Setup call on any instance serves every row. Clicks are forwarded through
 * AddClickListener.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Presentation.CollapsableLayout;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets;
using Garvotor.Translation;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Functional.Maybe;
using Garvotor.Utilities.Rx;

namespace Garvotor.Sylania.ClassicMode.UnityDelivery.Views
{
	public class GameItemView : MonoBehaviour, CollapsableItemView
	{
		[SerializeField] protected TextMeshProUGUI opponentName;
		[SerializeField] protected TextMeshProUGUI gameInfo;
		[SerializeField] protected TextMeshProUGUI dateInfo;
		[SerializeField] protected TextMeshProUGUI matchScore;
		[SerializeField] protected Color pendingApproval;
		[SerializeField] protected Color yourTurn;
		[SerializeField] protected Color theirTurn;
		[SerializeField] protected Color finished;
		[SerializeField] private Button button;
		[SerializeField] private UserAvatar userAvatar;

		/// <summary>
		/// This field is static and shared by all rows, so the most recent Setup call wins for
		/// every instance.
		/// </summary>
		private static Translator traslator;
		private readonly Disposer subscriptions = new Disposer();

		/// <summary>
		/// Each key list must keep the order seconds, minutes, hours, days, because
		/// TranslateDateInfo reads indexes 0 to 3 in that order.
		/// </summary>
		private static readonly List<string> MyTurnKeys = new List<string>
		{
			"TID_your_time_left_less_than",
			"TID_your_time_left_minute",
			"TID_your_time_left_hour",
			"TID_your_time_left_day"
		};

		private static readonly List<string> OpponentTurnKeys = new List<string>
		{
			"TID_opponent_time_left_less_than",
			"TID_opponent_time_left_minute",
			"TID_opponent_time_left_hour",
			"TID_opponent_time_left_day"
		};
		
		private static readonly List<string> FinishedKeys = new List<string>
		{
			"TID_finished_less_than",
			"TID_finished_minutes",
			"TID_finished_hours",
			"TID_finished_days"
		};
		
		private static readonly List<string> PendingApprovalKeys = new List<string>
		{
			"TID_created_less_than",
			"TID_created_minutes",
			"TID_created_hours",
			"TID_created_days"
		};

		void OnDestroy()
		{
			subscriptions.Dispose();
		}

		public void Setup(Translator translator)
		{
			traslator = translator;
		}

		private static string Translate(string key, object param)
		{
			return traslator.TranslateByPosition(key, param);
		}
		
		private static string Translate(string key)
		{
			return traslator.Translate(key);
		}
		
		public virtual void ShowMyTurn(GameSummary game, DateTime now)
		{
			gameInfo.color = yourTurn;
			gameInfo.text = Translate("TID_round_number", game.RoundSummary.Round);
			Show(game);
			// The interval runs from now to the end time, so this shows the time the player has
			// left.
			var timeInterval = AbsoluteTimeInterval.From(now, GetEndTime(game));
			dateInfo.text = TranslateDateInfo(timeInterval, MyTurnKeys);
		}

		public virtual void ShowOpponentTurn(GameSummary game, DateTime now)
		{
			gameInfo.color = theirTurn;
			gameInfo.text = Translate("TID_round_number", game.RoundSummary.Round);
			Show(game);
			var timeInterval = AbsoluteTimeInterval.From(now, GetEndTime(game));
			dateInfo.text = TranslateDateInfo(timeInterval, OpponentTurnKeys);
		}

		public virtual void ShowFinished(GameSummary game, DateTime now)
		{
			// The status text is set only when the outcome has an end reason; otherwise gameInfo
			// keeps its previous text.
			game.Outcome.EndReason.Do(endReason => ShowEndReason(endReason: endReason, summary: game));
			gameInfo.color = finished;
			Show(game);
			var timeInterval = AbsoluteTimeInterval.From(now, GetEndTime(game));
			dateInfo.text = TranslateDateInfo(timeInterval, FinishedKeys);
		}

		public virtual void ShowFinishedWithoutRematchButton(GameSummary game, DateTime now)
		{
			ShowFinished(game, now);
		}
		
		public virtual void ShowPendingApproval(GameSummary game, DateTime now)
		{
			gameInfo.color = pendingApproval;
			gameInfo.text = Translate("TID_pending_approval");
			Show(game);
			// Pending games measure the elapsed time from creation to now, not the time remaining.
			var timeInterval = AbsoluteTimeInterval.From(game.CreationInstant, now);
			dateInfo.text = TranslateDateInfo(timeInterval, PendingApprovalKeys);
		}

		/// <summary>
		/// A game with an end reason uses its end instant. Any other game uses its expiration
		/// instant, so turn rows count down to expiry.
		/// </summary>
		private static DateTime GetEndTime(GameSummary summary)
		{
			var gameOver = summary.Outcome.EndReason.HasValue;

			return gameOver ? summary.Outcome.GameEnded.Value : summary.ExpirationInstant;
		}

		/// <summary>
		/// Picks the key by the interval's unit. Seconds use a fixed phrase without a number, and
		/// the other units pass the count on for singular or plural wording.
		/// </summary>
		private static string TranslateDateInfo(AbsoluteTimeInterval timeInterval, List<string> keysByTime)
		{
			string result;
			if (timeInterval.Measure == TimeMeasure.Seconds)
			{
				result = Translate(keysByTime[0]);
			}
			else if (timeInterval.Measure == TimeMeasure.Minutes)
			{
				result = TranslateSingularOrPlural(keysByTime[1], timeInterval.Value);
			}
			else if (timeInterval.Measure == TimeMeasure.Hours)
			{
				result = TranslateSingularOrPlural(keysByTime[2], timeInterval.Value);
			}
			else if (timeInterval.Measure == TimeMeasure.Days)
			{
				result = TranslateSingularOrPlural(keysByTime[3], timeInterval.Value);
			}
			else
			{
				// Thrown for any measure other than seconds, minutes, hours or days.
				throw new Exception("Invalid time measure");
			}
			return result;

		}

		/// <summary>
		/// Only a value of exactly 1 uses the base key. For example, 3 hours becomes
		/// "&lt;key&gt;_plural" with 3 passed in, and so does 0.
		/// </summary>
		private static string TranslateSingularOrPlural(string key, int value)
		{
			return value == 1 ? Translate(key, value) : Translate($"{key}_plural", value);
		}

		/// <summary>
		/// Chooses the message by end reason and by whether the player won. Win messages for
		/// resigned, rejected and expired games take the opponent's name or the random-opponent
		/// label. Any other reason shows the enum's name as it is.
		/// </summary>
		private void ShowEndReason(EndReason endReason, GameSummary summary)
		{
			string translation;
			var win = summary.Outcome.Win;
			var opponent = summary.OpponentDetails;
			var opponentName = opponent.Assigned ? opponent.Profile.DisplayName : Translate("TID_button_random_opponent");
			if (endReason == EndReason.NORMAL) {
				translation = win ? Translate("TID_bingo_you_won") : Translate("TID_you_lost");
			}
			else if (endReason == EndReason.RESIGNED) {
				translation = win ? Translate("TID_notification_user_resign", opponentName) : Translate("TID_you_resigned_challenge");
            }
			else if (endReason == EndReason.REJECTED) {
				translation = win ? Translate("TID_notification_user_reject", opponentName) : Translate("TID_rejected_you");
            }
			else if (endReason == EndReason.EXPIRED) {
				translation = win ?Translate("TID_notification_user_no_time", opponentName) : Translate("TID_notification_you_no_time");
			}
			else {
				translation = endReason.ToString();
			}
			gameInfo.text = translation;
		}

		private void Show(GameSummary summary)
		{
			var opponent = summary.OpponentDetails;

			if (opponent.Assigned) {
				userAvatar.Show(opponent.Profile, true);
				opponentName.text = opponent.Profile.DisplayName;
			}
			else {
				userAvatar.ShowUnassigned(GameMode.CLASSIC);
				opponentName.text = Translate("TID_button_random_opponent");
			}
			
			// The score is written as "mine - opponent", for example "3 - 1".
			matchScore.text = $"{summary.Score.Mine} - {summary.Score.Opponent}";
		}

		public virtual void AddClickListener(Action onItemClick, Action onButtonClick = null)
		{
			button.onClick.AddListener(() => onItemClick());
		}

		/// <summary>
		/// Gives the row's height from its RectTransform, so the collapsible layout sees the
		/// current layout size.
		/// </summary>
		public virtual float GetHeight()
		{
			var rectTransform = GetComponent<RectTransform>();

			return rectTransform.rect.height;
		}
	}
}
