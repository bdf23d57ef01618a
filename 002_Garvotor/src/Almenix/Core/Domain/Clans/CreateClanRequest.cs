/*
 * Carries the fields a user enters to create a clan, with the emblem and location given by id.
 */
namespace Almenix.Core.Domain.Clans
{
    public class CreateClanRequest
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string EmblemId { get; set; }
        public ClanType ClanType { get; set; }
        public string LocationId { get; set; }
    }
}
