/*
 * Widget view that enables match requests and navigates to creation with an identifier, type and
 * ttl.
 */
using Commons;

namespace MatchRequests.Presentation
{
    public interface MatchRequestView : WidgetView
    {
        void EnableMatchRequest();
        
        void NavigateToCreateMatchRequest(string identifier, string type, int ttl);
    }
}
