/*
 * Process-wide static settings read across the chat code: paging sizes, the pinned conversation
 * id, whether the messages context menu is enabled, and the logged-in credentials. Credentials are
 * kept private as a Maybe. SetCredentials must run before GetLoggedUser returns a user, and
 * ClearCredentials puts them back to no value.
 */
using Functional.Maybe;

namespace Quadevel.Core.Configurations
{
    public static class Configuration
    {
        /// <summary>
        /// Off until SetMessagesContextMenuEnabled(true) is called.
        /// </summary>
        private static bool enableMessagesContextMenu = false;

        private const int PageSize = 100;
        private const int ServerPageSize = 26;
        private const int MinLocalPages = 1;

        public static Maybe<string> PinnedConversationId { get; set; }
        private static Maybe<Credentials> Credentials { get; set; }
        
        public static void SetCredentials(string user, string password)
        {
            Credentials = new Credentials(user, password).ToMaybe();
        }
        
        public static string GetLoggedUser()
        {
            // With no credentials set this yields an empty string rather than null; after
            // SetCredentials("u1", ...) it yields "u1".
            return Credentials.Select(cred => cred.UserId).OrElse(string.Empty);
        }
        
        public static int GetPageSize()
        {
            return PageSize;
        }

        public static int GetServerPageSize()
        {
            return ServerPageSize;
        }

        public static int GetMinLocalPages()
        {
            return MinLocalPages;
        }

        public static int MinHistorySize()
        {
            // Local history size is page size times minimum local pages: 100 * 1 = 100 messages.
            return GetPageSize() * GetMinLocalPages();
        }

        public static void SetMessagesContextMenuEnabled(bool enabled)
        {
            enableMessagesContextMenu = enabled;
        }

        public static bool IsMessagesContextMenuEnabled()
        {
            return enableMessagesContextMenu;
        }
        
        public static void ClearCredentials()
        {
            Credentials = Maybe<Credentials>.Nothing;
        }

        public static bool HasCredentials()
        {
            return Credentials.HasValue;
        }

    }

    public class Credentials
    {
        public Credentials(string user, string password)
        {
            UserId = user;
            Password = password;
        }

        public string UserId { get; private set; }
        public string Password { get; private set; }
    }
}
