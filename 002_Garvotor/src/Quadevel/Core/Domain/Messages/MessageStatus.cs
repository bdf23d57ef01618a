/*
 * Message status int constants from 0 to 4; as plain ints they get no enum checking.
 */
namespace Quadevel.Core.Domain.Messages
{
    public static class MessageStatus
    {
        public const int Waiting = 0;
        public const int Delivered = 1;
        public const int Received = 2;
        public const int Read = 3;
        public const int Error = 4;
    }
}
