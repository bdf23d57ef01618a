/*
 * Signals that a clan's data changed, carrying the updated clan along with its id and conversation
 * id as a JustUpdatedClan event.
 */
namespace Almenix.Core.Domain.Clans
{
    public class ClanJustUpdatedEvent : ClanEvent
    {
        public Clan Clan { get; private set; }

        private ClanJustUpdatedEvent(Clan clan) : base(
            ClanEventType.JustUpdatedClan,
            clan.Id,
            clan.ConversationId
        )
        {
            Clan = clan;
        }

        public static ClanJustUpdatedEvent Create(Clan clan)
        {
            return new ClanJustUpdatedEvent(clan);
        }
    }
}
