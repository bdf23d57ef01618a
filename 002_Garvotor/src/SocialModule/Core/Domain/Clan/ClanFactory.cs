using SocialModule.Core.Infraestructure.Clan;

namespace SocialModule.Core.Domain.Clan {
	public static class ClanFactory {
		/// <summary>
		/// Delegates to AlmeNixFactory on every call; nothing is cached here.
		/// </summary>
		public static ClanService CreateClanService() {
			return AlmeNixFactory.CreateAlmeNixService();
		}
	}
}
