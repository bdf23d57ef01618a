namespace Almenix.Core.Domain.Clans.Rankings
{
    /// <summary>
    /// A player's place in the players ranking: who, from where, the score and the clan.
    /// </summary>
    public class UserRanking
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Location { get; set; }
        public long Score { get; set; }
        public string ClanId { get; set; }
        public string ClanName { get; set; }
    }
}
