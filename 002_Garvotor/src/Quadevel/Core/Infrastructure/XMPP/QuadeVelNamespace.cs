/*
 * XML namespace strings for XMPP extension elements and queries; XML namespaces match by exact
 * string, so changing a value stops matching elements sent under the old one.
 */
namespace Quadevel.Core.Infrastructure.XMPP
{
    public static class QuadeVelNamespace
    {
        public const string Conversation = "com:garvotor:conversation";
        public const string Ack = "com:garvotor:ack";
        public const string Sender = "com:garvotor:sender";
        /// <summary>
        /// The chat states value is the standard XMPP chat state notifications namespace, unlike
        /// the project-specific entries.
        /// </summary>
        public const string ChatStates = "http://jabber.org/protocol/chatstates";
        public const string Sync = "garvotor:iq:sync";
        public const string More = "com:garvotor:more";
        public const string Badge = "com:garvotor:badge";
        public const string History = "garvotor:iq:history";
        public const string Image = "com:garvotor:image";
        public const string Video = "com:garvotor:video";
        public const string Audio = "com:garvotor:audio";
        public const string Users = "garvotor:iq:users";
        public const string User = "com:garvotor:user";
        public const string Event = "com:garvotor:event";
        public const string Message = "com:garvotor:message";
        public const string Group = "com:garvotor:group";
    }
}
