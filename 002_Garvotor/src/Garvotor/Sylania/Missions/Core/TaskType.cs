/*
 * Kinds of goal a mission task can ask for, such as correct answers or wins.
 */
namespace Garvotor.Sylania.Missions.Core
{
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
