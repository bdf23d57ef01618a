/*
 * Shows the primary and secondary ranking scores on a ranking list tile. Awake creates the
 * presenter, which stores the initial Elo in the tile and listens for RankingStarted. Start raises
 * that event so the presenter can show or hide the secondary score. Scores arrive through
 * SetScoreList, and OnDestroy tells the presenter to unsubscribe.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Clans.Items;
using Garvotor.Sylania.Social.Presentation;
using Garvotor.Sylania.Social.Presentation.Factory;
using UnityEngine;
using UnityEngine.UI;
using UsersRanking.Presentation;

namespace Garvotor.Sylania.Social.UnityDelivery
{
    public class SylaniaRankingItemScoreView : MonoBehaviour, ScoreItemTile, ClansRankingItemTile, SylaniaRankingItemScore
    {
        /// <summary>
        /// Starts with an empty handler, so Start can raise it even when nothing has subscribed.
        /// </summary>
        public event Action RankingStarted = () => { };
        
        public Text score1Label;
        public Text score2Label;
        public GameObject SecondaryScoreContainer;
        IEnumerable<long> scores;

        private RankingItemScorePresenter rankingItemScorePresenter;
        private int initialElo;

        private void Awake()
        {
            rankingItemScorePresenter = RankingItemScorePresenterFactory.Create(this);
        }

        private void Start()
        {
            RankingStarted();
        }
        
        public void SetInitialElo(int initialElo)
        {
            this.initialElo = initialElo;
        }
        
        private void OnDestroy()
        {
            rankingItemScorePresenter.OnDestroy();
        }

        public void Show(bool showSecondaryScore)
        {
            if(SecondaryScoreContainer != null)
                SecondaryScoreContainer.gameObject.SetActive(showSecondaryScore);
        }

        public void SetScoreList(IEnumerable<long> scores)
        {
            // A null list is ignored, leaving the earlier labels as they are.
            if (scores == null)
            {
                return;
            }
            
            this.scores = scores;

            BindScore(score1Label, 0);
            BindScore(score2Label, 1);
        }
        
        private void BindScore(Text scoreLabel, int position)
        {
            if (scoreLabel != null)
            {
                scoreLabel.text = GetScore(position);
            }
        }
        
        private string GetScore(int position)
        {
            // With scores [830, 0] and initialElo 1000, position 0 gives "830" and position 1
            // gives "1000", because a secondary score of "0", real or missing, falls back to the
            // initial Elo.
            var score = scores.Count() > position ? scores.ElementAt(position).ToString("0") : "0";
            if (position == 1 && score == "0")
            {
                return initialElo.ToString();
            }
            return score;
        }
    }
}
