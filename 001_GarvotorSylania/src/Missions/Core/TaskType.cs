using System.Diagnostics.CodeAnalysis;

namespace Garvotor.Sylania.Missions.Core
{
    /// <summary>
    /// Kinds of mission task.
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public enum TaskType
    {
        CorrectAnswer,
        ShiftTurn,
        Answer,
        CategoryCorrectAnswer,
        WinCharacter,
        WinCategoryCharacter,
        StreakSingleMode
    }
}
