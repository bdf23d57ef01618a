/*
 * Contract that returns the game language as a string, for Bingo code.
 */
namespace Garvotor.Sylania.Bingo.Shared
{
    public interface BingoGameLanguageGateway
    {
        string GetGameLanguage();
    }
}
