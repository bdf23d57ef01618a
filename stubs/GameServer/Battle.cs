// Stands in for the game's HTTP API server: a battle between two teams of one player, played in streaks
// of questions per category; each player has a number of chances, lost one per wrong answer.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public sealed class Battle
    {
        public const int ChancesByPlayer = 3;

        public Battle(long id, string mode, Player creator, DateTime finishTime)
        {
            Id = id;
            Mode = mode;
            FinishTime = finishTime;
            TeamA.Add(new Fighter(creator));
        }

        public long Id { get; }
        public string Mode { get; }
        public DateTime FinishTime { get; }
        public List<Fighter> TeamA { get; } = new List<Fighter>();
        public List<Fighter> TeamB { get; } = new List<Fighter>();

        /// <summary>Each player's Elo change, set when the finished battle is first seen.</summary>
        public Dictionary<long, int> EloDeltas { get; } = new Dictionary<long, int>();

        /// <summary>Ids of the players who collected the battle's end.</summary>
        public HashSet<long> Collected { get; } = new HashSet<long>();

        public string State
        {
            get
            {
                if (TeamB.Count == 0)
                {
                    return "WAITING_OPPONENTS";
                }
                return TeamA.Concat(TeamB).Any(fighter => fighter.Chances > 0) && DateTime.UtcNow < FinishTime ? "ACTIVE" : "FINISHED";
            }
        }

        public Fighter Find(long playerId)
        {
            return TeamA.Concat(TeamB).FirstOrDefault(fighter => fighter.Player.Id == playerId);
        }

        public bool InTeamA(long playerId)
        {
            return TeamA.Any(fighter => fighter.Player.Id == playerId);
        }

        public static int Guessed(IEnumerable<Fighter> team)
        {
            return team.Sum(fighter => fighter.ScoreByCategory.Values.Sum());
        }

        /// <summary>Categories in which the team scored more than the other team.</summary>
        public static int CategoriesWon(IEnumerable<Fighter> team, IEnumerable<Fighter> other)
        {
            var ours = Scores(team);
            var theirs = Scores(other);
            return ours.Count(score => score.Value > (theirs.ContainsKey(score.Key) ? theirs[score.Key] : 0));
        }

        private static Dictionary<string, int> Scores(IEnumerable<Fighter> team)
        {
            return team.SelectMany(fighter => fighter.ScoreByCategory)
                .GroupBy(score => score.Key)
                .ToDictionary(group => group.Key, group => group.Sum(score => score.Value));
        }

        public sealed class Fighter
        {
            public Fighter(Player player)
            {
                Player = player;
            }

            public Player Player { get; }
            public int Chances { get; set; } = ChancesByPlayer;
            public string CurrentCategory { get; set; } = string.Empty;

            /// <summary>The right answers the player gave in each category.</summary>
            public Dictionary<string, int> ScoreByCategory { get; } = new Dictionary<string, int>();
        }
    }
}
