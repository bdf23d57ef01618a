using System;
using Almenix.Core.Domain.Clans;
using Almenix.Core.Infrastructure.WebSocket;

namespace Almenix.Core.Infrastructure.Clans
{
  [Serializable]
  public class CreateClanDto : MessageDto
  {
    public string name;
    public string emblem;
    public string description;
    public string location;
    public string type;

    public override string GetType()
    {
      return "createClan";
    }

    public static CreateClanDto With(CreateClanRequest clan)
    {
      return new CreateClanDto
      {
        name = clan.Name, type = clan.ClanType.GetId(), description = clan.Description, location = clan.LocationId, emblem = clan.EmblemId
      };
    }
  }
}
