/*
 * Pairs tutorial steps with the string names used for them, and looks a name up by step. GetSteps
 * builds a new map on every call rather than keeping one, and GetStepName builds that map and
 * reads the entry for the requested step.
 */
using Garvotor.Collections;

namespace Garvotor.Sylania.Tutorial.Presentation
{
    public class TutorialStepMapper
    {
        public static Map<TutorialStep, string> GetSteps()
        {
            Map<TutorialStep, string> map =  Map.Of(
                    Entry.Create<TutorialStep, string>(TutorialStep.WELCOME,"welcome"),
                    Entry.Create<TutorialStep, string>(TutorialStep.CLASSIC_MODE_SELECTION,"classic_mode_selection"),
                    Entry.Create<TutorialStep, string>(TutorialStep.BATTLE_MODE_SELECTION,"battle_mode_selection"),
                    Entry.Create<TutorialStep, string>(TutorialStep.BATTLE_MODE_LOBBY,"battle_mode_lobby"),
                    Entry.Create<TutorialStep, string>(TutorialStep.CLASSIC_BOARD,"classic_board_first"),
                    Entry.Create<TutorialStep, string>(TutorialStep.CLASSIC_GAME_CREATION,"classic_game_creation"),
                    Entry.Create<TutorialStep, string>(TutorialStep.CLASSIC_WIN_CHARACTER,"classic_win_character"),
                    Entry.Create<TutorialStep, string>(TutorialStep.CLASSIC_FIRST_CROWN_CHARGE,"classic_first_crown_charge"),
                    Entry.Create<TutorialStep, string>(TutorialStep.CLASSIC_ALL_CROWN_CHARGES,"classic_all_crown_charges"),
                    Entry.Create<TutorialStep, string>(TutorialStep.CLASSIC_FREE_HELP,"classic_free_help"),
                    Entry.Create<TutorialStep, string>(TutorialStep.PROGRESS_CHARACTER,"progress_character"),
                    Entry.Create<TutorialStep, string>(TutorialStep.PROGRESS_COLLECTION,"progress_collection"),
                    Entry.Create<TutorialStep, string>(TutorialStep.SHOW_ANOTHER_CHANCE,"show_another_chance")
                    ); 
            return map;
        }

        public static string GetStepName(TutorialStep step)
        {
            // Each lookup rebuilds all thirteen entries just to read one value, so calling this
            // often repeats that work every time.
            return GetSteps().Get(step).Value;
        }
    }
}
