using Garvotor.Sylania.Progress.Core.Domain;

namespace Garvotor.Sylania.Progress.Core.Actions
{
    /// <summary>
    /// The level the player is working towards: the one after the current level.
    /// </summary>
    public class RetrieveNextLevel
    {
        public virtual int Execute(UserProgress progress)
        {
            return progress.GetLevel() + 1;
        }
    }
}
