/*
 * One point of a ProgressSequence: its progress, flags for a level change and for reaching the
 * stage maximum, and whether it is the first step.
 */
using Garvotor.Sylania.Progress.Core.Domain;

namespace Garvotor.Sylania.Progress.Presentation.Widget
{
    public class ProgressStep
    {
        public UserProgress Progress { get; set; }
        public bool LevelChanged { get; set; }
        public bool StageCompleted { get; set; }
        public bool Snapshot { get; set; }
    }
}
