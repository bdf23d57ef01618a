/*
 * Represents which social module tab was selected, as an immutable value. Each static factory
 * wraps one fixed name and each Is…Tab check compares against it, so exactly one check returns
 * true per instance.
 */
namespace SocialModule.Core.Domain.Events
{
    public  class SocialModuleTabsChange
    {
        private const string ItemRequest = "ItemRequest";
        private const string Clan = "Clan";
        private const string Chat = "Chat";

        private readonly string eventName;

        /// <summary>
        /// Private so instances come only from the three factories, keeping the name limited to the
        /// three constants.
        /// </summary>
        private SocialModuleTabsChange (string eventName)
        {
            this.eventName = eventName;
        }

        public static SocialModuleTabsChange ForItemRequest()
        {
            return new SocialModuleTabsChange(ItemRequest);
        }  
        public static SocialModuleTabsChange ForClan()
        {
            return new SocialModuleTabsChange(Clan);
        }

        public static SocialModuleTabsChange ForChat()
        {
            return new SocialModuleTabsChange(Chat);
        }
        
        public bool IsItemRequestTab ()
        {
            return ItemRequest.Equals(eventName);
        }

        public bool IsClanTab()
        {
            return Clan.Equals(eventName);
        }
        
        public bool IsChatTab()
        {
            return Chat.Equals(eventName);
        }
    }
}
