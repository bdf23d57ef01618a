namespace Garvotor.Sylania.Progress
{
    /// <summary>
    /// What a progress update ended in: whether it unlocked a new stage.
    /// </summary>
    public class Result
    {
        public readonly Status Status;

        public Result(Status status)
        {
            Status = status;
        }
    }
}
