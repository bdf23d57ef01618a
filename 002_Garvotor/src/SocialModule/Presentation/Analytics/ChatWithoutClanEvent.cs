/*
 * Builds the "chat_without_clan" analytics event; Create returns a new instance that has only its
 * name set and no properties.
 */
namespace SocialModule.Presentation.Analytics {
    public class ChatWithoutClanEvent : SocialModuleAnalyticsEvent {
        const string EventName = "chat_without_clan";

        public ChatWithoutClanEvent() {}

        public static ChatWithoutClanEvent Create() {
            return new ChatWithoutClanEvent {
                Name = EventName
            };
        }
    }
}
