/*
 * Synchronous battle feature flags: Elo rating, opponent Elo rating and the new question screen.
 */
namespace Garvotor.Sylania.BattleMode.Shared
{
    public interface BattleFeatureCheckerGateway
    {
        bool IsEloRatingEnabled();
        bool IsEloRatingForOpponentEnabled();
        bool IsNewQuestionScreenEnabled();
    }
}
