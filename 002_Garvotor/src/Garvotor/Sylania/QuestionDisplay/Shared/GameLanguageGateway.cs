/*
 * Returns the game language as a string, for question display.
 */
namespace Garvotor.Sylania.QuestionDisplay.Shared
{
    public interface GameLanguageGateway
    {
        string GetGameLanguage();
    }
}
