// Stands in for the game's HTTP API server: a player's progress in the live event of Data/events.json
// and in the bingo card being played for its challenge.
namespace GameServer
{
    public sealed class EventProgress
    {
        /// <summary>The challenges completed, in order: the next one is available, the rest are locked.</summary>
        public int Completed { get; set; }

        /// <summary>The attempts started at the available challenge.</summary>
        public int Attempts { get; set; }

        /// <summary>The bingo answers scored right since the last card was won or a challenge started.</summary>
        public int RightAnswers { get; set; }

        /// <summary>The available challenge's card was won: completing the challenge pays its rewards.</summary>
        public bool CardWon { get; set; }

        public bool TicketsGifted { get; set; }
    }
}
