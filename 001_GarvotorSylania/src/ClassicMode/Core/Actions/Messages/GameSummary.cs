/*
 * Describes one game: its identity, opponent, score, outcome, round, timing, reward and approval
 * flags. The query methods derive the game's phase from three inputs: whose turn the round
 * reports, whether a friend opponent has yet to approve, and whether the outcome has an end
 * reason.
 */
using System;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.ClassicMode.Core.Actions.Messages
{
    public class GameSummary
    {
        public GameSummary(long id,
            OpponentDetails opponentDetails,
            GameScore score,
            GameOutcome gameOutcome, RoundSummary roundSummary,
            DateTime creationInstant,
            DateTime expirationInstant,
            int crownsReward,
            string language,
            bool isPendingMyApproval,
            bool isPendingApprovalOfFriendOpponent,
            bool isRandomOpponent)
        {
            Id = id;
            OpponentDetails = opponentDetails;
            CreationInstant = creationInstant;
            ExpirationInstant = expirationInstant;
            Language = language;
            Score = score;
            Outcome = gameOutcome;
            RoundSummary = roundSummary;
            CrownsReward = crownsReward;
            IsPendingMyApproval = isPendingMyApproval;
            IsPendingApprovalOfFriendOpponent = isPendingApprovalOfFriendOpponent;
            IsRandomOpponent = isRandomOpponent;
        }

        public long Id { get; private set; }
        public string Language { get; private set; }
        /// <summary>
        /// Unlike the other properties, this one has a public setter, so it can change after
        /// construction.
        /// </summary>
        public DateTime CreationInstant { get; set; }
        public DateTime ExpirationInstant { get; private set; }
        public OpponentDetails OpponentDetails { get; private set; }
        public GameScore Score { get; private set; }
        public RoundSummary RoundSummary { get; private set; }
        public GameOutcome Outcome { get; private set; }
        public int CrownsReward { get; private set; }
        public bool IsPendingApprovalOfFriendOpponent { get; private set; }
        public bool IsPendingMyApproval { get; private set; }
        public bool IsRandomOpponent { get; private set; }

        /// <summary>
        /// Example: MyTurn true, friend approval pending and no end reason gives false, and
        /// IsInOpponentTurn is false too until approval. RoundSummary and Outcome must be non-null
        /// or this throws.
        /// </summary>
        public bool IsInMyTurn() {
            return RoundSummary.MyTurn && !IsPendingApprovalOfFriendOpponent && !Outcome.EndReason.HasValue;
        }

        public bool IsInOpponentTurn() {
            return !RoundSummary.MyTurn && !Outcome.EndReason.HasValue && !IsPendingApprovalOfFriendOpponent;
        }

        public bool IsPendingOpponentApproval()
        {
            return IsPendingApprovalOfFriendOpponent;
        }

        /// <summary>
        /// A game with an end reason is finished regardless of MyTurn, and both turn queries then
        /// return false.
        /// </summary>
        public bool IsFinished() {
            return Outcome.EndReason.HasValue;
        }
    }
}
