/*
 * Fills one ranking row. It binds the async match widget to the logged and target users, writes
 * the first two scores into labels ("0" where a score is missing), and then flags the row's
 * RectTransform for a layout rebuild so size changes appear.
 */
using System.Collections.Generic;
using System.Linq;
using Almenix.Presentation.MatchRequests;
using UnityEngine;
using UnityEngine.UI;

namespace Almenix.Presentation.Clans.InfoClan
{
    public class InfoClanRankingScoreController : MonoBehaviour, InfoClanRankingItemScore
    {
        public Text score1Label;
        public Text score2Label;
        public AsyncMatchWidgetController asyncMatchWidget;
        IEnumerable<long> scores;

        /// <summary>
        /// The widget is bound before the null check on scores, so a null list still binds the
        /// widget and marks the layout.
        /// </summary>
        public void Configure(IEnumerable<long> scores, string loggedUserId, string targetUserId, bool enableAsyncMatch)
        {
            SetInvolvedUsers(loggedUserId, targetUserId, enableAsyncMatch);
            SetScoreList(scores);

            MarkLayoutForRebuild();
        }

        void MarkLayoutForRebuild()
        {
            // Marking is skipped while the canvas is already in a layout rebuild pass, so the row
            // is not registered from inside that pass.
            if (!CanvasUpdateRegistry.IsRebuildingLayout())
                LayoutRebuilder.MarkLayoutForRebuild(GetComponent<RectTransform>());
        }

        void SetScoreList(IEnumerable<long> scores)
        {
            if (scores == null) return;

            this.scores = scores;

            BindScore(score1Label, 0);
            BindScore(score2Label, 1);
        }

        void SetInvolvedUsers(string loggedUserId, string targetUserId, bool enableAsyncMatch)
        {
            // asyncMatchWidget must be assigned in the inspector; unlike the labels, it is used
            // here without a null check.
            asyncMatchWidget.Bind(loggedUserId, targetUserId, enableAsyncMatch);
        }

        void BindScore(Text scoreLabel, int position)
        {
            if (scoreLabel != null)
                scoreLabel.text = GetScore(position);
        }

        string GetScore(int position)
        {
            // Example: with {30, 12} the labels read "30" and "12", and with an empty list both
            // read "0".
            return scores.Count() > position ? scores.ElementAt(position).ToString("0") : "0";
        }
    }
}
