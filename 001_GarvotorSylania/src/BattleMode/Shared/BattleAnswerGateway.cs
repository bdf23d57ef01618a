/*
 * Publishes answering events for battle questions and reports the totals of correct and incorrect
 * answers.
 */
namespace Garvotor.Sylania.BattleMode.Shared
{
    public interface BattleAnswerGateway
    {
        void PublishStartAnswering();
        void PublishQuestionAnswered(bool correct);
        int GetTotalAnswersCorrect();
        int GetTotalAnswersIncorrect();
    }
}
