// Stands in for the game's HTTP API server: one classic game between two players, kept in memory.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed class ClassicGame
    {
        public ClassicGame(long id, string language, Player playerOne, Player playerTwo, bool isRandom)
        {
            Id = id;
            Language = language;
            Players = new[] { playerOne, playerTwo };
            IsRandom = isRandom;
            Created = DateTime.UtcNow;
        }

        public long Id { get; }
        public string Language { get; }
        /// <summary>Player one and player two; player two is null while a random game waits for one.</summary>
        public Player[] Players { get; }
        public bool IsRandom { get; }
        public DateTime Created { get; }
        public DateTime? Ended { get; set; }
        public string EndedReason { get; set; }
        /// <summary>ACTIVE, PENDING_APPROVAL (a friend's game before their first turn) or ENDED.</summary>
        public string Status { get; set; } = "ACTIVE";
        /// <summary>0 while player one plays, 1 while player two does.</summary>
        public int Turn { get; set; }
        public int RoundNumber { get; set; } = 1;
        /// <summary>The winner's index, or -1.</summary>
        public int Winner { get; set; } = -1;
        public int[] Charges { get; } = new int[2];
        public List<string>[] Crowns { get; } = { new List<string>(), new List<string>() };
        /// <summary>The spin the player in turn must answer, or null before it is dealt.</summary>
        public JsonObject Spin { get; set; }

        public int NumberOf(Player player)
        {
            return Players[0] == player ? 0 : 1;
        }

        public bool Has(Player player)
        {
            return Players[0] == player || Players[1] == player;
        }
    }
}
