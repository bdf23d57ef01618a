/*
 * Writes the first two entries of a score list into two optional text labels, using "0" for any
 * position the list does not reach.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Almenix.Presentation.Clans.InfoClan
{
    public class InfoClanHeaderScoreController : MonoBehaviour
    {
        public Text score1Label;
        public Text score2Label;

        IEnumerable<long> scores;

        public void SetScoreList(IEnumerable<long> scores)
        {
            // A null list leaves both the stored list and the labels unchanged.
            if (scores == null) return;

            this.scores = scores;

            BindScore(score1Label, 0);
            BindScore(score2Label, 1);
        }

        void BindScore(Text scoreLabel, int position)
        {
            if (scoreLabel != null)
                scoreLabel.text = GetScore(position);
        }

        string GetScore(int position)
        {
            // With scores {1200, 7} the second label shows "7"; with {1200} it shows "0". Count
            // and ElementAt each enumerate the sequence.
            return scores.Count() > position ? scores.ElementAt(position).ToString("0") : "0";
        }
    }
}
