/*
 * Eight quest kinds, covering answers, turns, characters, streaks and lucky spins.
 */
namespace Garvotor.Sylania.Quests.Core.Domain
{
    public enum QuestType
    {
        CorrectAnswer,
        ShiftTurn,
        Answer,
        CategoryCorrectAnswer,
        WinCharacter,
        WinCategoryCharacter,
        StreakSingleMode,
        LuckySpin
    }
}
