/*
 * Presents one battle from a given player's side. Create sorts two TeamProgress values into the
 * player's team and the opposing team, and every query then reads from those two. Per-category
 * scores come from TeamProgress.GetTotalScoreFor, and totals add them over every Category value.
 * The partner is the member of the player's team whose id differs, and opponents are addressed by
 * position 0 and 1 in the opposing team's list. Partner and opponent queries return Nothing or 0
 * when that member is absent, while queries about the player itself go through LINQ First and
 * throw if the id is not on the player's team.
 */
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Functional.Maybe;
using System.Linq;

namespace Garvotor.Sylania.BattleMode.Core.Domain
{
    public class BattleProgress
    {
        private readonly long playerId;
        private readonly TeamProgress playerTeam;
        private readonly TeamProgress opponentTeam;

        /// <summary>
        /// PlayerTeamScore and OpponentTeamScore are set once here from CategoriesWon, so they
        /// count categories won, not the summed question scores that GetPlayerTeamTotalScore
        /// returns.
        /// </summary>
        private BattleProgress(TeamProgress playerTeam, TeamProgress opponentTeam, TeamStatus teamStatus, long playerId)
        {
            this.playerId = playerId;
            this.playerTeam = playerTeam;
            this.opponentTeam = opponentTeam;
            PlayerTeamScore = playerTeam.CategoriesWon;
            OpponentTeamScore = opponentTeam.CategoriesWon;
            TeamStatus = teamStatus;
        }

        public int PlayerTeamScore { get; private set; }
        public int OpponentTeamScore { get; private set; }
        public TeamStatus TeamStatus { get; private set; }

        /// <summary>
        /// If teamProgressA holds playerId, A becomes the player's team and B the opponents;
        /// otherwise B is taken as the player's team without checking that it contains the player.
        /// </summary>
        public static BattleProgress Create(TeamProgress teamProgressA, TeamProgress teamProgressB, long playerId, TeamStatus teamStatus)
        {
            var playersTeam = teamProgressA.HasPlayer(playerId) ? teamProgressA : teamProgressB;
            var opponentsTeam = teamProgressA.HasPlayer(playerId) ? teamProgressB : teamProgressA;
            return new BattleProgress(playersTeam, opponentsTeam, teamStatus, playerId);
        }

        public int GetPlayerTeamScore(Category category)
        {
            return playerTeam.GetTotalScoreFor(category);
        }

        public int GetPlayerTeamTotalScore()
        {
            // Adds the team's score for each Category value; e.g. scores 3 and 5 in two categories
            // and 0 elsewhere give 8.
            return EnumEx.GetValues<Category>().Sum(cat => GetPlayerTeamScore(cat));
        }

        public int GetOpponentTeamScore(Category category)
        {
            return opponentTeam.GetTotalScoreFor(category);
        }

        public int GetOpponentTeamTotalScore()
        {
            return EnumEx.GetValues<Category>().Sum(cat => GetOpponentTeamScore(cat));
        }

        public Maybe<UserProfile> GetPartner()
        {
            // A team with no other member gives Nothing from GetPartnerProgress, and so Nothing
            // here.
            return GetPartnerProgress().SelectOrElse(playerProgress => playerProgress.Player.ToMaybe(),
                () => Maybe<UserProfile>.Nothing);
        }

        public int GetPartnerChances()
        {
            // Without a partner this returns 0, which cannot be told apart from a partner with no
            // chances left.
            return GetPartnerProgress().SelectOrElse(progress => progress.Chances, () => 0);
        }

        public int GetPartnerEloRating()
        {
            return GetPartnerProgress().SelectOrElse(progress => progress.EloRating, () => 0);
        }

        public Maybe<Category> GetPartnerCurrentCategory()
        {
            return GetPartnerProgress().SelectOrElse(progress => progress.CurrentCategory,
                () => Maybe<Category>.Nothing);
        }

        public Maybe<UserProfile> GetFirstOpponent()
        {
            var playersProgress = opponentTeam.PlayersProgress;
            // Opponents are identified only by list position; the first opponent needs at least
            // one entry.
            return playersProgress.Count == 0 ? Maybe<UserProfile>.Nothing : playersProgress[0].Player.ToMaybe();
        }

        public int GetFirstOpponentChances()
        {
            var playersProgress = opponentTeam.PlayersProgress;
            return playersProgress.Count == 0 ? 0 : playersProgress[0].Chances;
        }

        public int GetFirstOpponentEloRating()
        {
            var playersProgress = opponentTeam.PlayersProgress;
            return playersProgress.Count == 0 ? 0 : playersProgress[0].EloRating;
        }

        public Maybe<Category> GetFirstOpponentCurrentCategory()
        {
            var playersProgress = opponentTeam.PlayersProgress;
            return playersProgress.Count == 0 ? Maybe<Category>.Nothing : playersProgress[0].CurrentCategory;
        }

        public Maybe<UserProfile> GetSecondOpponent()
        {
            var playersProgress = opponentTeam.PlayersProgress;
            // The second opponent needs at least two entries; with a single opponent, every
            // Second* query returns Nothing or 0.
            return playersProgress.Count < 2 ? Maybe<UserProfile>.Nothing : playersProgress[1].Player.ToMaybe();
        }

        public int GetSecondOpponentChances()
        {
            var playersProgress = opponentTeam.PlayersProgress;
            return playersProgress.Count < 2 ? 0 : playersProgress[1].Chances;
        }

        public int GetSecondOpponentEloRating()
        {
            var playersProgress = opponentTeam.PlayersProgress;
            return playersProgress.Count < 2 ? 0 : playersProgress[1].EloRating;
        }

        public Maybe<Category> GetSecondOpponentCurrentCategory()
        {
            var playersProgress = opponentTeam.PlayersProgress;
            return playersProgress.Count < 2 ? Maybe<Category>.Nothing : playersProgress[1].CurrentCategory;
        }

        public UserProfile GetPlayer()
        {
            // Throws through First when no member of the player's team has playerId.
            return GetPlayerProgress().Player;
        }

        public int GetCurrentPlayerChances()
        {
            return GetPlayerProgress().Chances;
        }

        public int GetCurrentPlayerEloRating()
        {
            return GetPlayerProgress().EloRating;
        }

        public Maybe<Category> GetPlayerCurrentCategory()
        {
            return GetPlayerProgress().CurrentCategory;
        }

        public bool HasATeamWithTwoPlayers()
        {
            // True when either side has more than one member, even if the other side has only one.
            return playerTeam.PlayersProgress.Count > 1 || opponentTeam.PlayersProgress.Count > 1;
        }

        public bool PlayerHasChances()
        {
            return GetPlayerProgress().Chances > 0;
        }

        public bool HasOpponent()
        {
            return opponentTeam.PlayersProgress.Count > 0;
        }

        public bool IsPlayerWinning(Category category)
        {
            // Uses strictly greater, so a tie in a category counts as not winning.
            return GetPlayerTeamScore(category) > GetOpponentTeamScore(category);
        }

        private PlayerProgress GetPlayerProgress()
        {
            return playerTeam.PlayersProgress.First(progress => progress.Player.Id == playerId);
        }

        private Maybe<PlayerProgress> GetPartnerProgress()
        {
            // Picks the first member whose id differs from playerId; in a team of more than two,
            // only that first one is seen.
            return playerTeam.PlayersProgress.FirstMaybe(progress => progress.Player.Id != playerId);
        }
    }
}
