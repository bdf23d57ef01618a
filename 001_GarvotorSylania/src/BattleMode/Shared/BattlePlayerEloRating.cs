namespace Garvotor.Sylania.BattleMode.Shared
{
    /// <summary>
    /// The player's duel rating as battle mode sees it.
    /// </summary>
    public class BattlePlayerEloRating
    {
        public BattlePlayerEloRating(int value)
        {
            Value = value;
        }

        public int Value { get; private set; }
    }
}
