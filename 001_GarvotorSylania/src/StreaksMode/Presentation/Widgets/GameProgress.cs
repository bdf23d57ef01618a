namespace Garvotor.Sylania.StreaksMode.Presentation.Widgets
{
    /// <summary>
    /// Where the player stands in a streak: the right answers in a row and the goal of the stage.
    /// </summary>
    public class GameProgress
    {
        public GameProgress(int currentStreak, int goal)
        {
            CurrentStreak = currentStreak;
            Goal = goal;
        }

        public int CurrentStreak { get; private set; }
        public int Goal { get; private set; }
    }
}
