/*
 * Chat screen event callbacks, extending option and error events, each taking a dedicated params
 * object.
 */
using Quadevel.Core.Infrastructure.Events;
using Quadevel.Core.Infrastructure.Messages.Events.Params;

namespace Quadevel.Core.Infrastructure.Messages.Events
{
    /// <summary>
    /// Because IQuadeVelEvents also extends IChatOptionEvents and IErrorEvents, an implementer
    /// provides each of those methods only once.
    /// </summary>
    public interface IChatEvents : IChatOptionEvents, IErrorEvents
    {
        void OnViewChat(ViewChatEventParams viewChatEventParams);

        void OnWaitingConversationTimeOut(WaitingConnectionEventParams waitingConnectionEventParams);

        void OnCameraClick(CameraClickEventParams cameraClickEventParams);

        void OnGalleryClick(GalleryClickEventParams galleryClickEventParams);

        void OnSendMessage(SendMessageEventParams sendMessageEventParams);

        void OnConversationCreated(ConversationCreatedEventParams conversationCreatedEventParams);

        void OnMessageCopied(MessageCopiedEventParams messageCopiedEventParams);

        void OnMessageDeleted(MessageDeletedEventParams messageDeletedEventParams);
    }
}
