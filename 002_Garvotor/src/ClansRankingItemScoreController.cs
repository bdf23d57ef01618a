/*
 * Writes the first two entries of a score list into two optional labels on a ranking tile, using
 * "0" where the list is too short.
 */
using System.Collections.Generic;
using System.Linq;
using Clans.Items;
using UnityEngine;
using UnityEngine.UI;

public class ClansRankingItemScoreController : MonoBehaviour, ClansRankingItemTile
{
    public Text score1Label;
    public Text score2Label;

    IEnumerable<long> scores;

    public void SetScoreList(IEnumerable<long> scores)
    {
        // A null list keeps whatever was shown before.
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
        // Example: {58, 3, 9} shows "58" and "3"; the third entry is never displayed.
        return scores.Count() > position ? scores.ElementAt(position).ToString("0") : "0";
    }
}
