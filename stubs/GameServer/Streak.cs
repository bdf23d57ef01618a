// Stands in for the game's HTTP API server: a player's streaks challenge (the stage reached today)
// and the streak game being played.
namespace GameServer
{
    public sealed class Streak
    {
        /// <summary>The stage of the challenge the player plays for now; past the last one, the challenge is completed.</summary>
        public int Stage { get; set; }

        /// <summary>Questions answered right in a row in the game being played.</summary>
        public int Count { get; set; }

        public bool Playing { get; set; }
    }
}
