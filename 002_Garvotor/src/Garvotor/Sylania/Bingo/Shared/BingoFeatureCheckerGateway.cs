/*
 * Contract that answers whether the events feature is enabled, for Bingo code.
 */
namespace Garvotor.Sylania.Bingo.Shared
{
    public interface BingoFeatureCheckerGateway
    {
        bool IsEventsFeatureEnabled();
    }
}
