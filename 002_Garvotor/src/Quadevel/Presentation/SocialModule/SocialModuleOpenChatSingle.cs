using SocialModule.Core.Domain.Chat;
using UniRx;

namespace Quadevel.Presentation.SocialModule
{
    /// <summary>
    /// Opens the private chat with a member from a social module menu, through the chat service.
    /// </summary>
    public class SocialModuleOpenChatSingle
    {
        private readonly ChatService chatService;

        public SocialModuleOpenChatSingle(ChatService chatService)
        {
            this.chatService = chatService;
        }

        public void Execute(string userId, string referral)
        {
            chatService.OpenChatSingle(userId, referral).Subscribe();
        }
    }
}
