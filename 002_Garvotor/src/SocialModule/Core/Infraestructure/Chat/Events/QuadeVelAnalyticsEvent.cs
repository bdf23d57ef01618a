using SocialModule.Presentation.Analytics;

namespace SocialModule.Core.Infraestructure.Chat.Events
{
    /// <summary>
    /// A chat analytics event: the social module's event with its name and properties.
    /// </summary>
    public class QuadeVelAnalyticsEvent : SocialModuleAnalyticsEvent
    {
    }
}
