/*
 * Immutable bundle of chat-list figures: unread and active conversation counts, whether a
 * conversation is pinned, and a referral string. All four are set in the constructor and read
 * through getters.
 */
namespace Quadevel.Core.Infrastructure.Conversations.Events.Params
{
    public class ViewChatListEventParam
    {
        private readonly int unreadConversations;
        private readonly int activeConversations;
        private readonly bool pinnedConversation;
        /// <summary>
        /// Stored as passed; a null referral formats as empty text in ToString.
        /// </summary>
        private readonly string referral;

        public ViewChatListEventParam(int unreadConversations, int activeConversations, bool pinnedConversation, string referral)
		{
            this.unreadConversations = unreadConversations;
            this.activeConversations = activeConversations;
            this.pinnedConversation = pinnedConversation;
            this.referral = referral;
        }

        public int GetUnreadConversations()
        {
            return unreadConversations;
        }

        public int GetActiveConversations()
        {
            return activeConversations;
        }

        public bool GetPinnedConversation() 
        {
            return pinnedConversation;
        }

        public string GetReferral() 
        {
            return referral;
        }

        public override string ToString ()
        {
            // Example: 3, 5, true, "menu" formats as "UnreadConversations: 3, ActiveConversations:
            // 5, PinnedConversation: True, Referral: menu".
            return string.Format ("UnreadConversations: {0}, ActiveConversations: {1}, PinnedConversation: {2}, Referral: {3}", unreadConversations, activeConversations, pinnedConversation, referral);
        }
    }
}
