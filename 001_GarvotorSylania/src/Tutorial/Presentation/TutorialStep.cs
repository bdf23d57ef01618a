/*
 * Lists tutorial steps for welcome, classic and battle modes, progress and another chance; WELCOME
 * is the default value.
 */
namespace Garvotor.Sylania.Tutorial.Presentation
{
    public enum TutorialStep
	{
		WELCOME,
		CLASSIC_MODE_SELECTION,
		BATTLE_MODE_SELECTION,
		CLASSIC_BOARD,
		CLASSIC_GAME_CREATION,
		CLASSIC_WIN_CHARACTER,
		CLASSIC_FIRST_CROWN_CHARGE,
		CLASSIC_ALL_CROWN_CHARGES,
		CLASSIC_FREE_HELP,
		PROGRESS_CHARACTER,
		PROGRESS_COLLECTION,
		SHOW_ANOTHER_CHANCE,
        BATTLE_MODE_LOBBY,
    }
}
