/*
 * Writes the first two values of a score sequence into two optional text labels, showing "0" where
 * the sequence is too short.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UsersRanking.Presentation;

public class RankingItemScoreController : MonoBehaviour, ScoreItemTile
{
    public Text score1Label;
    public Text score2Label;
    IEnumerable<long> scores;
    public void SetScoreList(IEnumerable<long> scores)
    {
        // Null input leaves both labels unchanged.
        if(scores == null) return;
        this.scores = scores;
        BindScore(score1Label, 0);
        BindScore(score2Label, 1);
    }
    void BindScore(Text scoreLabel, int position)
    {
        if(scoreLabel != null)
        {
            scoreLabel.text = GetScore(position);
        }
    }

    string GetScore(int position)
    {
        // For {42}, position 0 gives "42" and position 1 gives "0".
        return scores.Count() > position ? scores.ElementAt(position).ToString("0") : "0";
    }
}
