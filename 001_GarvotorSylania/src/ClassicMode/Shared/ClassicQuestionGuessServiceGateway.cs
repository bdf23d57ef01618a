/*
 * Guess timing per question id. StartGuess and EndGuess are paired calls, and FindGuessElapsedTime
 * returns an int.
 */
namespace Garvotor.Sylania.ClassicMode.Shared
{
    public interface ClassicQuestionGuessServiceGateway
    {
        void StartGuess(long questionId);
        void EndGuess(long questionId);
        int FindGuessElapsedTime(long questionId);
    }
}
