using SocialModule.Core.Infraestructure.Chat;

namespace SocialModule.Core.Domain.Chat {
	public static class ChatFactory {
		/// <summary>
		/// Delegates to QuadeVelFactory on every call; nothing is cached here.
		/// </summary>
		public static ChatService CreateChatService() {
			return QuadeVelFactory.CreateQuadeVelService();
		}
	}
}
