/*
 * Displays a clan's primary and secondary scores along with an async match control. Awake creates
 * the presenter, which sets the initial Elo and subscribes to RankingStarted, so the event raised
 * in Start reaches it and decides whether the secondary score shows. Configure binds the users,
 * writes both score labels and queues a layout rebuild. OnDestroy lets the presenter unsubscribe.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Almenix.Presentation.Clans.InfoClan;
using Almenix.Presentation.MatchRequests;
using Garvotor.Sylania.Social.Presentation;
using Garvotor.Sylania.Social.Presentation.Factory;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Social.UnityDelivery
{
    public class SylaniaInfoClanRankingScoreView : MonoBehaviour, InfoClanRankingItemScore, SylaniaInfoClanRankingScore
    {
        /// <summary>
        /// Starts with an empty handler, so Start can raise it without a null check.
        /// </summary>
        public event Action RankingStarted = () => { };
        
        public Text score1Label;
        public Text score2Label;
        public GameObject SecondaryScoreContainer;
        public AsyncMatchWidgetController asyncMatchWidget;
        
        IEnumerable<long> scores;

        private int initialElo;
        private InfoClanRankingScorePresenter infoClanRankingScorePresenter;
   
        private void Awake()
        {
            infoClanRankingScorePresenter = InfoClanRankingScorePresenterFactory.Create(this);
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
            infoClanRankingScorePresenter.Hide();
        }

        public void Show(bool showSecondaryScore)
        {
            // A missing secondary container is allowed and is simply skipped.
            if(SecondaryScoreContainer != null)
                SecondaryScoreContainer.gameObject.SetActive(showSecondaryScore);
        }

        public void Configure(IEnumerable<long> scores, string loggedUserId, string targetUserId, bool enableAsyncMatch)
        {
            SetInvolvedUsers(loggedUserId, targetUserId, enableAsyncMatch);
            SetScoreList(scores);
            MarkLayoutForRebuild();
        }

        private void MarkLayoutForRebuild()
        {
            // A rebuild is queued only while no layout rebuild is running.
            if (!CanvasUpdateRegistry.IsRebuildingLayout())
            {
                LayoutRebuilder.MarkLayoutForRebuild((RectTransform) GetComponent(typeof(RectTransform)));
            }
        }

        private void SetScoreList(IEnumerable<long> scores)
        {
            // A null list leaves the previous scores and labels untouched.
            if (scores == null)
            {
                return;
            }
            
            this.scores = scores;

            BindScore(score1Label, 0);
            BindScore(score2Label, 1);
        }
        
        private void SetInvolvedUsers(string loggedUserId, string targetUserId, bool enableAsyncMatch)
        {
            // asyncMatchWidget has no null check, so it must be assigned.
            asyncMatchWidget.Bind(loggedUserId, targetUserId, enableAsyncMatch);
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
            // A missing position reads as "0", and a secondary score of "0", whether real or
            // missing, is replaced by the initial Elo. With scores [1520] and initialElo 1200,
            // position 0 gives "1520" and position 1 gives "1200". Count and ElementAt may
            // enumerate a lazy sequence again on every call.
            var score = scores.Count() > position ? scores.ElementAt(position).ToString("0") : "0";
            if (position == 1 && score == "0")
            {
                return initialElo.ToString();
            }
            return score;
        }
    }
}
