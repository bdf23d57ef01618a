/*
 * Message that updates an existing clan, with type "updateClan". With maps a CreateClanRequest
 * field by field and converts the clan type to its id string with GetId;
 * WebSocketClanService.UpdateClan sends it and ignores the content of the reply.
 */
namespace Almenix.Core.Infrastructure.Clans
{
    using Domain.Clans;
    using WebSocket;
    using System;

    [Serializable]
    public class UpdateClanDTO : MessageDto
    {
        public string id;
        public string name;
        public string emblem;
        public string description;
        public string location;
        public string type;

        public override string GetType()
        {
            return "updateClan";
        }

        public static UpdateClanDTO With(CreateClanRequest clan)
        {
            return new UpdateClanDTO
            {
                id = clan.Id,
                name = clan.Name,
                type = clan.ClanType.GetId(),
                description = clan.Description,
                location = clan.LocationId,
                emblem = clan.EmblemId
            };
        }
    }
}
